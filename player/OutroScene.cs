// Scene `Outro`: the closing animation, the blackout, the scrolling credits and the blinking tap-to-continue prompt.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class OutroScene
    {
        public static void Build()
        {
            var skeleton = Kit.Add<SkeletonAnimation>(Kit.Obj("OutroAnimation"));
            skeleton.AddTrack(8f);

            var canvas = Kit.Ui("Canvas");
            Kit.Add<Canvas>(canvas);
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920, 1080);
            var blackout = Kit.Image("Blackout", canvas.transform, "blackout");
            blackout.color = Color.black;
            // The blackout is a black image that starts disabled, and the tap prompt below also
            // starts disabled; both reach OutroController by field name.
            blackout.enabled = false;
            var credits = Kit.Add<GridLayoutGroup>(Kit.Ui("Credits", canvas.transform), ("cellSize", new Vector2(1200, 120)));
            // Three localized credit lines are placed in a grid of 1200 by 120 cells.
            foreach (var node in new[] { "outro/the_end", "outro/story", "outro/thanks" })
                Kit.Label("CreditsLine", credits.transform, node);
            var prompt = Kit.Label("TapToContinue", canvas.transform, "outro/tap_to_continue");
            prompt.enabled = false;

            // The field names are passed as strings, so they must match OutroController's fields
            // letter for letter. The sound path is music/outro, with _loop set to true.
            Kit.Add<OutroController>(Kit.Obj("OutroController"),
                ("_skeleton", skeleton),
                ("_blackoutTrarget", blackout),
                ("_credits", credits),
                ("_tapToCotinueText", prompt),
                ("_soundPath", "music/outro"),
                ("_loop", true));
        }
    }
}
