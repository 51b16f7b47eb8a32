// Scene `Intro`: the story animation; it stops at each of its events while the step objects named after the event
// type a page word by word, wait for a tap or fade the page out; its music starts with it; Skip or Escape ends it.
using System.Collections.Generic;
using Spine.Unity;
using TMPro;
using UnityEngine;

namespace Player
{
    public static class IntroScene
    {
        public static void Build()
        {
            var controllerObject = Kit.Obj("IntroController");
            var skeleton = Kit.Add<SkeletonAnimation>(controllerObject);
            skeleton.AddTrack(3f, ("page_1", 0.5f), ("tap_1", 1f), ("page_2", 1.5f), ("tap_2", 2.5f));
            Kit.Add<SoundIntroStep>(controllerObject, ("_soundPath", "music/intro"), ("_loop", true));

            var canvas = Kit.Ui("Canvas");
            var story1 = Page("Story1", canvas.transform, "intro/story_1");
            var story2 = Page("Story2", canvas.transform, "intro/story_2");
            var tapText = Kit.Label("TapToContinue", canvas.transform, "intro/tap_to_continue");
            tapText.enabled = false;
            var intro = Kit.Add<IntroController>(controllerObject);
            var skip = Kit.Button("SkipButton", canvas.transform, intro.CompleteIntro, "button_skip");
            Kit.Label("SkipText", skip.transform, "intro/skip");

            var steps = new List<GameObject>
            {
                Step<TypingTextIntroStep>("page_1", controllerObject.transform, ("_tmProTexts", Kit.List<TMP_Text>(story1)), ("_delayBetweenCharsSec", 0.03f)),
                Step<TapIntroStep>("tap_1", controllerObject.transform, ("_tapToCotinueText", tapText)),
                Step<TypingTextIntroStep>("page_2", controllerObject.transform, ("_tmProTexts", Kit.List<TMP_Text>(story2)), ("_delayBetweenCharsSec", 0.03f)),
                Step<TapIntroStep>("tap_2", controllerObject.transform, ("_tapToCotinueText", tapText)),
            };
            // After the first tap the first page fades out before the second is typed.
            Kit.Add<FadeTextIntroStep>(steps[1], ("_fromAlpha", 1f), ("_toAlpha", 0f), ("_disableTextAfterFade", true),
                ("_tmProTexts", Kit.List<TMP_Text>(story1)), ("_fadeDuration", 0.5f));

            Kit.Set(intro, "_skeleton", skeleton);
            Kit.Set(intro, "SkipButton", skip.gameObject);
            Kit.Set(intro, "_goWithSteps", steps);
        }

        /// <summary>A page of story text: hidden until its typing step shows it; auto-sized as the typing step expects.</summary>
        static TextMeshProUGUI Page(string name, Transform parent, string node)
        {
            var text = Kit.Label(name, parent, node);
            text.enableAutoSizing = true;
            text.enabled = false;
            return text;
        }

        static GameObject Step<T>(string eventName, Transform parent, params (string, object)[] fields) where T : Component
        {
            var go = Kit.Obj(eventName, parent);
            Kit.Add<T>(go, fields);
            return go;
        }
    }
}
