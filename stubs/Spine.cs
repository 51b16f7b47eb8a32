// Stand-in for the Spine runtime (Spine, Spine.Unity); only the members the game calls. The scene gives each
// track its duration and named events (standing in for the animation file); tracks play on the engine's frame loop.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class ExposedList<T> : IEnumerable<T>
    {
        readonly List<T> items = new List<T>();
        public void Add(T item) => items.Add(item);
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; }
    }

    public class SkeletonData
    {
        public ExposedList<Animation> Animations { get; } = new ExposedList<Animation>();
    }

    public class EventData
    {
        public EventData(string name) { Name = name; }
        public string Name { get; }
    }

    public class Event
    {
        public readonly EventData data;
        public Event(EventData data) { this.data = data; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public ExposedList<TrackEntry> Tracks { get; } = new ExposedList<TrackEntry>();

        internal void Update(float delta)
        {
            foreach (var track in new List<TrackEntry>(Tracks)) track.Update(delta);
        }
    }

    public class TrackEntry
    {
        readonly float duration;
        readonly List<(string name, float time)> events;
        float time;
        int nextEvent;
        bool done;

        internal TrackEntry(float duration, (string name, float time)[] events)
        {
            this.duration = duration;
            this.events = new List<(string name, float time)>(events);
            this.events.Sort((a, b) => a.time.CompareTo(b.time));
        }

        public float TimeScale { get; set; } = 1f;
        public event AnimationState.TrackEntryEventDelegate Event;
        public event AnimationState.TrackEntryDelegate Complete;

        // Raises each event the play passes, then Complete once at the end. A handler that sets
        // TimeScale to 0 holds the track at that event.
        internal void Update(float delta)
        {
            if (done) return;
            time += delta * TimeScale;
            while (nextEvent < events.Count && events[nextEvent].time <= time)
            {
                var e = events[nextEvent++];
                Event?.Invoke(this, new Spine.Event(new EventData(e.name)));
                if (TimeScale == 0f) { time = e.time; return; }
            }
            if (time >= duration)
            {
                done = true;
                Complete?.Invoke(this);
            }
        }
    }

    public class Skeleton { }
    public class AtlasPage { }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        SkeletonData data;
        public SkeletonData GetSkeletonData(bool quiet) => data ?? (data = new SkeletonData());
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public SkeletonDataAsset SkeletonDataAsset => skeletonDataAsset;
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        static readonly List<SkeletonAnimation> animated = new List<SkeletonAnimation>();
        AnimationState state;
        bool started;

        public AnimationState AnimationState => state ?? (state = new AnimationState());

        // For the player: a track of `duration` seconds with named events at the given times.
        public TrackEntry AddTrack(float duration, params (string name, float time)[] events)
        {
            var track = new TrackEntry(duration, events);
            AnimationState.Tracks.Add(track);
            if (!animated.Contains(this)) animated.Add(this);
            return track;
        }

        // Like the engine's Update: only after Start, while enabled and active.
        void Start() { started = true; }

        internal static void Tick(float scaledDelta)
        {
            animated.RemoveAll(a => a == null);
            foreach (var a in animated.ToArray())
            {
                if (a == null || !a.started || !a.enabled || !a.gameObject.activeInHierarchy) continue;
                try { a.AnimationState.Update(scaledDelta); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
        }
    }

    public class MeshGenerator { }
}
