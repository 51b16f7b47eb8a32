// Stand-in for the Unity engine's built-in components and assets (UnityEngine: Sprite, SpriteRenderer, Collider2D, AudioSource, AudioClip, ParticleSystem, Canvas, Animator, TextAsset).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public sealed class TextAsset : Object
    {
        [SerializeField] string m_Text;
        internal TextAsset(string name, string text) { this.name = name; m_Text = text; }
        public string text => m_Text;
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] int m_SortingOrder;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Collider2D : Behaviour { }

    public sealed class Canvas : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] float m_Volume = 1f;
        [NonSerialized] bool m_Playing, m_Paused;
        [NonSerialized] int m_PlayFrame = -1;
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        // A blank clip has no length: a looping clip plays until stopped, a single play ends with its frame.
        public bool isPlaying => m_Playing && !m_Paused && m_Clip != null && (m_Loop || m_PlayFrame == Time.frameCount);
        public void Play() { m_Playing = true; m_Paused = false; m_PlayFrame = Time.frameCount; }
        public void Stop() { m_Playing = false; m_Paused = false; }
        public void Pause() => m_Paused = true;
        public void UnPause() => m_Paused = false;
        // A one-shot neither sets the clip nor keeps a blank clip playing.
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class ParticleSystem : Component
    {
        const float Duration = 1f;
        [NonSerialized] float m_StopAt = float.NegativeInfinity;
        public bool isStopped => Time.time >= m_StopAt;
        /// <summary>
        /// Play marks this system, and by default its children including inactive ones, as running
        /// for a fixed one second of game time; Unity takes the length from the system's own
        /// settings.
        /// </summary>
        public void Play(bool withChildren = true) => Set(Time.time + Duration, withChildren);
        public void Stop(bool withChildren = true) => Set(float.NegativeInfinity, withChildren);
        void Set(float stopAt, bool withChildren)
        {
            foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) p.m_StopAt = stopAt;
        }
        // Particles are not simulated: emitting a burst changes nothing the game reads.
        public void Emit(int count) { }
    }

    public sealed class Animator : Behaviour
    {
        [Serializable]
        class ClipEvent { public string parameter; public int value; public float delay; public string message; }
        [SerializeField] List<ClipEvent> m_ClipEvents = new List<ClipEvent>();
        [SerializeField] float m_Speed = 1f;
        [NonSerialized] readonly Dictionary<string, int> m_Params = new Dictionary<string, int>();
        [NonSerialized] readonly List<(ClipEvent ev, float left)> m_Pending = new List<(ClipEvent, float)>();
        [NonSerialized] string m_State;
        static readonly List<Animator> s_Live = new List<Animator>();

        public float speed { get => m_Speed; set => m_Speed = value; }
        /// <summary>
        /// AddClipEvent has no Unity counterpart: it stands in for animation events, sending
        /// message delay seconds (scaled by speed) after parameter takes value.
        /// </summary>
        public void AddClipEvent(string parameter, int value, float delay, string message)
            => m_ClipEvents.Add(new ClipEvent { parameter = parameter, value = value, delay = delay, message = message });
        public void SetInteger(string name, int value) => Set(name, value);
        /// <summary>
        /// A parameter never set reads 0 and bools are stored as 1 or 0 in the same table, where
        /// Unity warns about a parameter the controller lacks.
        /// </summary>
        public int GetInteger(string name) => m_Params.TryGetValue(name, out var v) ? v : 0;
        public void SetBool(string name, bool value) => Set(name, value ? 1 : 0);
        public void Play(string stateName) => m_State = stateName;

        void Set(string name, int value)
        {
            if (GetInteger(name) == value) return;
            m_Params[name] = value;
            m_Pending.RemoveAll(p => p.ev.parameter == name);
            foreach (var e in m_ClipEvents)
                if (e.parameter == name && e.value == value) m_Pending.Add((e, e.delay));
            if (m_Pending.Count > 0 && !s_Live.Contains(this)) s_Live.Add(this);
        }

        // The frame's animation phase: counts down the clip events and sends their messages.
        internal static void Tick(float dt)
        {
            foreach (var a in s_Live.ToArray())
            {
                if (a == null) { s_Live.Remove(a); continue; }
                if (!a.enabled || !a.gameObject.activeInHierarchy) continue;
                for (int i = 0; i < a.m_Pending.Count; i++)
                {
                    var (ev, left) = a.m_Pending[i];
                    left -= dt * a.m_Speed;
                    a.m_Pending[i] = (ev, left);
                }
                var due = a.m_Pending.FindAll(p => p.left <= 1e-6f);
                a.m_Pending.RemoveAll(p => p.left <= 1e-6f);
                foreach (var p in due) if (a != null && a.gameObject.activeInHierarchy) EngineHost.SendMessage(a.gameObject, p.ev.message);
                if (a.m_Pending.Count == 0) s_Live.Remove(a);
            }
        }
    }
}
