// The start: boots the game's first scene, runs the engine stand-in's frame loop and turns typed
// commands into taps, keys and waits (the command language is in the README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Run(Console.In);
            return 0;
        }

        public static void Run(TextReader input)
        {
            var version = typeof(GlobalGameController).Assembly.GetName().Version;
            Application.version = version.Major + "." + version.Minor;
            // Scenes are registered before Boot looks up Loader by name. One frame then runs, so
            // the first scene is live before any command is read.
            Scenes.Register();
            EngineHost.Boot("Loader");
            EngineHost.Frame();

            string line;
            // Reading stops at the end of input, on the quit command, or once the game asks to
            // quit.
            while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
            {
                // A line splits into at most two pieces, the command and the rest, so a name after
                // tap can hold spaces and a # suffix.
                var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                var arg = words.Length > 1 ? words[1].Trim() : null;
                switch (words[0])
                {
                    case "tap":
                        // A bare tap passes null to EngineHost.Tap. A name that matches no active
                        // object is only reported, and no frame runs.
                        var target = arg == null ? null : Find(arg);
                        if (arg != null && target == null)
                            Console.WriteLine("no active object " + arg);
                        else
                        {
                            EngineHost.Tap(target);
                            EngineHost.Frame();
                        }
                        break;
                    case "key":
                        if (arg != "escape" && arg != "any")
                        {
                            Console.WriteLine("unknown key " + arg);
                            break;
                        }
                        // The key any maps to KeyCode.None, and each accepted key press is
                        // followed by one frame.
                        EngineHost.Press(arg == "escape" ? KeyCode.Escape : KeyCode.None);
                        EngineHost.Frame();
                        break;
                    case "slide":
                        // The slide command takes a name and a value, as in MusicSlider 0.5. The
                        // value is set at once, and no frame runs.
                        var parts = (arg ?? "").Split(' ');
                        var slider = parts.Length == 2 ? Find(parts[0])?.GetComponent<Slider>() : null;
                        if (slider == null)
                            Console.WriteLine("no slider " + arg);
                        else
                            slider.value = float.Parse(parts[1], CultureInfo.InvariantCulture);
                        break;
                    case "wait":
                        // Seconds become frames of 0.02 s each. So wait 1 runs 50 frames, wait
                        // 0.01 gives 0.5, which Math.Round takes to 0, and a bare wait runs none.
                        var frames = (int)Math.Round(float.Parse(arg ?? "0", CultureInfo.InvariantCulture) / 0.02f);
                        for (; frames > 0 && !EngineHost.QuitRequested; frames--)
                            EngineHost.Frame();
                        break;
                    case "show":
                        Show();
                        break;
                    case "quit":
                        return;
                    default:
                        Console.WriteLine("unknown command " + words[0]);
                        break;
                }
            }
        }

        /// <summary>
        /// NAME or NAME#N: the N-th active object of that name in hierarchy order.
        /// </summary>
        static GameObject Find(string reference)
        {
            // ScoreLine#3 gives the third active ScoreLine and a bare name gives the first. #0
            // also gives the first, because Skip(-1) skips nothing, and anything other than a
            // number after # gives null.
            var parts = reference.Split('#');
            int index = 1;
            if (parts.Length > 1 && !int.TryParse(parts[1], out index))
                return null;
            return EngineHost.ActiveObjects().Where(o => o.name == parts[0]).Skip(index - 1).FirstOrDefault();
        }

        static void Show()
        {
            Console.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            var seen = new Dictionary<string, int>();
            foreach (var go in EngineHost.ActiveObjects())
            {
                // Names are counted in the same order Find walks, so the second and later objects
                // of one name print a #N that Find resolves back to the same object; the first
                // keeps a bare name.
                seen[go.name] = seen.TryGetValue(go.name, out int n) ? n + 1 : 1;
                var parts = new List<string>();
                var tmp = go.GetComponent<TMP_Text>();
                var text = go.GetComponent<Text>();
                // An enabled TextMeshPro text wins over a legacy Text on the same object. Below,
                // an enabled Image's sprite likewise wins over a SpriteRenderer's.
                if (tmp && tmp.enabled)
                    parts.Add("\"" + tmp.text + "\"");
                else if (text && text.enabled)
                    parts.Add("\"" + text.text + "\"");
                var image = go.GetComponent<Image>();
                var renderer = go.GetComponent<SpriteRenderer>();
                var sprite = image && image.enabled ? image.sprite : renderer && renderer.enabled ? renderer.sprite : null;
                if (sprite)
                    parts.Add("[" + sprite.name + "]");
                if (image && image.enabled && image.fillAmount < 1f)
                    parts.Add("fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                var graphic = go.GetComponent<Graphic>();
                // An object is marked transparent when its enabled Graphic or enabled
                // SpriteRenderer has an alpha of 0 or less.
                if ((graphic && graphic.enabled && graphic.color.a <= 0f) || (renderer && renderer.enabled && renderer.color.a <= 0f))
                    parts.Add("(transparent)");
                var button = go.GetComponent<Button>();
                // A Button that is not interactable prints as locked. Any other pointer-click
                // handler prints as tappable.
                if (button)
                    parts.Add(button.interactable ? "(button)" : "(button, locked)");
                else if (go.GetComponent<IPointerClickHandler>() != null)
                    parts.Add("(tappable)");
                var slider = go.GetComponent<Slider>();
                if (slider)
                    parts.Add("(slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture) + ")");
                foreach (var source in go.GetComponents<AudioSource>())
                    if (source.isPlaying)
                        parts.Add("(playing " + source.clip.name + " at " + source.volume.ToString("0.00", CultureInfo.InvariantCulture) + ")");
                // Objects with nothing to print are skipped, but they were already counted above,
                // so the numbering still matches Find.
                if (parts.Count > 0)
                    Console.WriteLine("  " + go.name + (seen[go.name] > 1 ? "#" + seen[go.name] : "") + " " + string.Join(" ", parts));
            }
        }
    }
}
