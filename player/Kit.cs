// Helpers that build scene objects in code the way the engine would load them from scene files.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Scene-building helpers that create GameObjects, add components and set members by name
    /// through reflection. Member names passed as strings must match the members exactly.
    /// </summary>
    public static class Kit
    {
        /// <summary>
        /// A static cache shared by every scene built in the same run.
        /// </summary>
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        /// <summary>A named blank sprite, one per name.</summary>
        public static Sprite Sprite(string name)
        {
            // The first request for a name creates the sprite; later requests with that name
            // return the same instance.
            if (!sprites.TryGetValue(name, out var sprite))
                sprites[name] = sprite = new Sprite(name);
            return sprite;
        }

        public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
        {
            var go = new GameObject(name);
            return Place(go, parent, tag, active);
        }

        /// <summary>A UI object: its transform is a RectTransform.</summary>
        public static GameObject Ui(string name, Transform parent = null, string tag = null, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            return Place(go, parent, tag, active);
        }

        /// <summary>
        /// SetParent with false keeps the local position, rotation and scale rather than the world
        /// values. Deactivation happens after parenting and tagging.
        /// </summary>
        static GameObject Place(GameObject go, Transform parent, string tag, bool active)
        {
            if (parent != null)
                go.transform.SetParent(parent, false);
            if (tag != null)
                go.tag = tag;
            if (!active)
                go.SetActive(false);
            return go;
        }

        /// <summary>Adds a component and sets its fields (public or private, by name).</summary>
        public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
        {
            // If the object already has a T, that component is reused and only its fields are set,
            // so calling Add twice never adds a second component of the same type.
            var component = go.GetComponent<T>() ?? go.AddComponent<T>();
            foreach (var (field, value) in fields)
                Set(component, field, value);
            return component;
        }

        /// <summary>Sets a field or property by name, searching base classes, whatever its access.</summary>
        public static void Set(object target, string name, object value)
        {
            // Walks from the runtime type up through its bases, looking only at members declared
            // at each level. A member in a subclass therefore wins over a base member of the same
            // name, and at each level a field is tried before a writable property.
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var field = type.GetField(name, flags);
                if (field != null)
                {
                    // The value must be assignable to the field's type, or reflection throws.
                    field.SetValue(target, value);
                    return;
                }
                var property = type.GetProperty(name, flags);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(target, value);
                    return;
                }
            }
            // Reached when no level has the name, so a misspelled name stops the build.
            throw new MissingMemberException(target.GetType().Name, name);
        }

        public static Image Image(string name, Transform parent, string sprite = null, bool active = true)
        {
            var image = Add<Image>(Ui(name, parent, null, active));
            if (sprite != null)
                image.sprite = Sprite(sprite);
            return image;
        }

        public static TextMeshProUGUI Text(string name, Transform parent, string text = "", bool active = true)
        {
            var label = Add<TextMeshProUGUI>(Ui(name, parent, null, active));
            label.text = text;
            return label;
        }

        /// <summary>A text whose content comes from a text node of the game's language files.</summary>
        public static TextMeshProUGUI Label(string name, Transform parent, string node)
        {
            var label = Text(name, parent);
            Add<TextNode>(label.gameObject, ("node", node));
            return label;
        }

        public static Button Button(string name, Transform parent, UnityAction onClick, string sprite = null)
        {
            // Without a sprite name the button uses its own name as the sprite name.
            var image = Image(name, parent, sprite ?? name);
            var button = Add<Button>(image.gameObject);
            // A null callback leaves the button with no listener.
            if (onClick != null)
                button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>The loading bar that LoadingController finds by its tag, empty at first.</summary>
        public static LoadingBar LoadingBar(Transform parent)
        {
            var bar = Image("LoadingBar", parent, "loading_bar_back");
            bar.gameObject.tag = "LoadingBar";
            var fill = Image("LoadingFill", bar.transform, "loading_bar_fill");
            fill.fillAmount = 0f;
            return Add<LoadingBar>(bar.gameObject, ("_fill", fill));
        }

        /// <summary>A dialogue character: pose image and a speech cloud with the phrase.</summary>
        public static DialogueCharacter Character(string name, Transform parent)
        {
            var character = Ui(name, parent);
            var model = Image(name + "Model", character.transform);
            var cloud = Image(name + "Cloud", character.transform, "speech_cloud");
            var phrase = Text(name + "Phrase", cloud.transform);
            // The prefix is the lowercased name, so Worker gives worker_hello, worker_look,
            // worker_miss and worker_stand.
            var prefix = name.ToLowerInvariant() + "_";
            return Add<DialogueCharacter>(character,
                ("phrase", phrase), ("model", model), ("textCloud", cloud.gameObject),
                ("poseHello", Sprite(prefix + "hello")), ("poseLook", Sprite(prefix + "look")),
                ("poseMiss", Sprite(prefix + "miss")), ("poseStand", Sprite(prefix + "stand")));
        }

        /// <summary>A speaker on the left (saying `phrase` at first, if any) and a listener on the right.</summary>
        public static DialogueDisplay Dialogue(string name, Transform parent, string left, string right, string phrase = "")
        {
            var go = Ui(name, parent);
            // The left character is talking only when phrase is not empty; the right one stands in
            // the look pose with no phrase.
            return Add<DialogueDisplay>(go,
                ("characterLeft", Character(left, go.transform)),
                ("characterRight", Character(right, go.transform)),
                ("characterTalking", CharacterType.Left),
                ("stateLeftCharacter", new CharacterState { isVisible = true, pose = PoseState.Stand, isTalking = phrase != "", phrase = phrase }),
                ("stateRightCharacter", new CharacterState { isVisible = true, pose = PoseState.Look, phrase = "" }));
        }

        /// <summary>Red through yellow to green.</summary>
        public static Gradient Gradient()
        {
            var gradient = new Gradient();
            // The three colour keys sit at 0, 0.5 and 1.
            gradient.colorKeys = new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.yellow, 0.5f), new GradientColorKey(Color.green, 1f) };
            return gradient;
        }

        /// <summary>A world object drawn with a SpriteRenderer.</summary>
        public static GameObject SpriteObj(string name, Transform parent, string sprite, bool active = true, string tag = null)
        {
            var go = Obj(name, parent, tag, active);
            Add<SpriteRenderer>(go).sprite = Sprite(sprite);
            return go;
        }

        public static List<T> List<T>(params T[] items)
        {
            // Copies the arguments into a new list.
            return new List<T>(items);
        }
    }
}
