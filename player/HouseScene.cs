// Scene `HouseScene`: the house with one child per upgrade of upgrades.xml, three build buttons, the builder's dialogue,
// money and mood, the build particles and the balloons that fly when the house is complete.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Builds the house scene in code, wiring the buttons, dialogue, balloons and displays into one
    /// HouseController.
    /// </summary>
    public static class HouseScene
    {
        public static void Build()
        {
            // The controller is created first so the button callbacks below can capture it.
            var controller = Kit.Add<HouseController>(Kit.Obj("HouseController"));

            var house = Kit.Add<House>(Kit.Obj("House"));
            // Reads the upgrades text asset as XML and makes one house part per child node of its
            // upgrades root. For example, a node named Door would give a part named Door with the
            // sprite house_door.
            var upgrades = new System.Xml.XmlDocument();
            upgrades.LoadXml(Resources.Load<TextAsset>("upgrades").text);
            foreach (System.Xml.XmlNode node in upgrades.SelectSingleNode("upgrades").ChildNodes)
            {
                var part = Kit.SpriteObj(node.Name, house.transform, "house_" + node.Name.ToLowerInvariant());
                // Alpha 0 keeps every part invisible at the start.
                part.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                Kit.Add<AnimationTypes>(part);
            }

            var particles = Kit.Add<ParticleSystem>(Kit.Obj("BuildParticles"));

            var canvas = Kit.Ui("Canvas");
            var moneyText = Kit.Text("MoneyText", canvas.transform);
            var moodBar = Kit.Ui("MoodBar", canvas.transform);
            var moodFill = Kit.Image("MoodFill", moodBar.transform, "mood_bar_fill");
            var moodProgressBar = Kit.Add<UIProgressBarSimple>(moodBar, ("_targetImage", moodFill));
            var moodText = Kit.Text("MoodText", canvas.transform);

            var panel = Kit.Ui("BuildButtons", canvas.transform);
            var buttons = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                // Each callback captures its own copy, so the three buttons pass 0, 1 and 2.
                // Capturing i directly would give every button the loop variable's shared final
                // value.
                int index = i;
                var button = Kit.Button("BuildButton" + (i + 1), panel.transform, () => controller.ClickBuildButton(index), "button_build");
                Kit.Add<AnimationTypes>(button.gameObject);
                Kit.Add<AnimationTypes>(Kit.Text("Label", button.transform).gameObject);
                Kit.Add<ParticleSystem>(Kit.Obj("Sparkles", button.transform));
                buttons.Add(button.gameObject);
            }
            var exitButton = Kit.Button("ExitButton", canvas.transform, controller.ClickExit, "button_back");

            // The worker speaks on the left, starting with the build/worker_something_else node,
            // and the girl listens on the right.
            var display = Kit.Dialogue("Dialogue", canvas.transform, "Worker", "Girl", "build/worker_something_else");

            var balloons = Kit.Ui("Balloons", canvas.transform);
            var prefabs = new List<Transform>();
            foreach (var colour in new[] { "Red", "Blue", "Yellow" })
            {
                var prefab = EngineHost.Prefab("Balloon" + colour);
                Kit.Add<Image>(prefab).sprite = Kit.Sprite("balloon_" + colour.ToLowerInvariant());
                Kit.Add<BalloonFly>(prefab);
                prefabs.Add(prefab.transform);
            }

            // Kit.Add finds the HouseController already on this object and sets its fields instead
            // of adding a second one, so the button callbacks reach the configured component. The
            // same buttons are passed both as a list and as an array, and ballonsAmount is 4.
            Kit.Add<HouseController>(controller.gameObject,
                ("dialog", display),
                ("buildReqCur", new List<string>()),
                ("avalibleUpgrades", new List<string>()),
                ("allButtons", buttons),
                ("buildButtons", buttons.ToArray()),
                ("house", house),
                ("moneyText", moneyText),
                ("ballons", Kit.Add<Ballons>(balloons, ("ballons", prefabs.ToArray()), ("ballonsAmount", 4))),
                ("particleSystem", particles),
                ("exitButton", exitButton),
                ("moodProgressBar", moodProgressBar),
                ("moodText", moodText),
                ("gradient", Kit.Gradient()));
        }
    }
}
