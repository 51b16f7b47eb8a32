// Stand-in for the DOTween plug-in (DG.Tweening, DG.Tweening.Core); only the members the game calls. Tweens run on the engine's frame loop in scaled time.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // One value moved from a start to an end through a getter and a setter.
    public class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly UnityEngine.Object target;
        readonly bool hasTarget;
        T startValue, endValue;
        bool hasStart;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, UnityEngine.Object target)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.lerp = lerp;
            this.target = target; hasTarget = !ReferenceEquals(target, null);
        }

        internal override bool TargetLost => hasTarget && target == null;

        internal override void Startup()
        {
            if (!hasStart) { startValue = getter(); hasStart = true; }
        }

        // From(): the given end becomes the start, applied at once; the current value becomes the end.
        internal override void SetFrom()
        {
            var current = getter();
            startValue = endValue; endValue = current; hasStart = true;
            setter(startValue);
        }

        internal override void Render(float time, bool callbacks)
        {
            float p = 1f;
            int loop = loops - 1;
            if (duration > 0 && time < FullDuration)
            {
                loop = (int)(time / duration);
                if (loops > 0 && loop > loops - 1) loop = loops - 1;
                p = Mathf.Clamp01((time - loop * duration) / duration);
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            // Progress maps to the value linearly, even for tweens that never call SetEase,
            // whereas DOTween's default ease is OutQuad.
            setter(lerp(startValue, endValue, p));
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LoopType { Restart, Yoyo }
    public enum Ease { InOutQuart, InOutBack }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal TweenCallback onStart;
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal bool active = true, started, completed;
        internal Sequence parent;

        internal Tween() { DOTween.tweens.Add(this); }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal virtual bool TargetLost => false;
        internal virtual void Startup() { }
        internal abstract void Render(float time, bool callbacks);

        // Moves the tween to `time` seconds past its delay. `own`: fire this tween's OnStart/OnComplete;
        // `inner`: fire the callbacks of a sequence's contents.
        internal void Goto(float time, bool own, bool inner)
        {
            if (!active || completed) return;
            if (TargetLost) { active = false; return; }
            if (!started)
            {
                started = true;
                Startup();
                if (own) onStart?.Invoke();
            }
            bool done = time >= FullDuration;
            Render(done ? FullDuration : time, inner);
            if (done)
            {
                completed = true;
                if (parent == null) active = false;
                if (own) onComplete?.Invoke();
            }
        }

        public bool IsActive() => active;
        public bool IsComplete() => completed;

        // Jumps to the end; OnComplete fires, a sequence's inner callbacks only withCallbacks.
        public void Complete(bool withCallbacks = false)
        {
            if (active && !completed && loops >= 0 && parent == null) Goto(FullDuration, true, withCallbacks);
        }

        public void Kill(bool complete = false)
        {
            if (complete) Complete();
            active = false;
        }
    }

    public abstract class Tweener : Tween
    {
        internal LoopType loopType;
        internal abstract void SetFrom();
    }

    public sealed class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; public bool fired; }

        readonly List<Item> items = new List<Item>();
        float lastInsert;

        internal Sequence() { }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(lastInsert, t);

        public Sequence AppendInterval(float interval)
        {
            lastInsert = duration;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            lastInsert = duration;
            items.Add(new Item { at = duration, callback = callback });
            return this;
        }

        // As in DOTween, a nested tween's delay shifts its place and infinite loops play once.
        Sequence Insert(float at, Tween t)
        {
            at += t.delay;
            t.delay = 0;
            t.parent = this;
            if (t.loops < 0) t.loops = 1;
            lastInsert = at;
            items.Add(new Item { at = at, tween = t });
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal override void Render(float time, bool callbacks)
        {
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (time < item.at) continue;
                if (item.tween != null) item.tween.Goto(time - item.at, callbacks, callbacks);
                else if (!item.fired)
                {
                    item.fired = true;
                    if (callbacks) item.callback?.Invoke();
                }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => new Sequence();

        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
            => new TweenerCore<int>(getter, setter, endValue, duration, (a, b, p) => (int)Math.Round(a + (b - (double)a) * p), null);

        public static TweenerCore<uint> To(DOGetter<uint> getter, DOSetter<uint> setter, uint endValue, float duration)
            => new TweenerCore<uint>(getter, setter, endValue, duration, (a, b, p) => (uint)Math.Max(0, Math.Round(a + (b - (double)a) * p)), null);

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float>(getter, setter, endValue, duration, Mathf.Lerp, null);

        // Called by EngineHost.Frame in the tween phase. Tweens made during the tick start on the next one.
        // As in DOTween's safe mode, an exception in a tween is logged and kills that tween only.
        internal static void Tick(float scaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                t.elapsed += scaledDeltaTime;
                try
                {
                    if (t.elapsed >= t.delay) t.Goto(t.elapsed - t.delay, true, true);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener => t; // every tween is linear
        public static T From<T>(this T t) where T : Tweener { t.SetFrom(); return t; }

        // loops -1: forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tweener
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        // The angle turns the short way round.
        static float Angle(float a, float b, float p)
        {
            float d = (b - a) % 360f;
            if (d > 180f) d -= 360f;
            else if (d < -180f) d += 360f;
            return a + d * p;
        }

        static TweenerCore<Vector3> V(DOGetter<Vector3> g, DOSetter<Vector3> s, Vector3 end, float duration, Transform target)
            => new TweenerCore<Vector3>(g, s, end, duration, Vector3.Lerp, target);

        static TweenerCore<float> Alpha(DOGetter<Color> g, DOSetter<Color> s, float end, float duration, UnityEngine.Object target)
            => new TweenerCore<float>(() => g().a, a => { var c = g(); c.a = a; s(c); }, end, duration, Mathf.Lerp, target);

        public static TweenerCore<Vector3> DOScale(this Transform t, Vector3 endValue, float duration)
            => V(() => t.localScale, v => t.localScale = v, endValue, duration, t);

        public static TweenerCore<Vector3> DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Vector3> DOMove(this Transform t, Vector3 endValue, float duration)
            => V(() => t.position, v => t.position = v, endValue, duration, t);

        public static TweenerCore<Vector3> DOLocalMove(this Transform t, Vector3 endValue, float duration)
            => V(() => t.localPosition, v => t.localPosition = v, endValue, duration, t);

        /// <summary>
        /// Only the z angle turns here, the short way round, and x and y are set to 0. DOTween's
        /// DORotate instead turns all three Euler angles toward the end value.
        /// </summary>
        public static TweenerCore<Vector3> DORotate(this Transform t, Vector3 endValue, float duration)
            => new TweenerCore<Vector3>(() => t.eulerAngles, v => t.eulerAngles = v, endValue, duration,
                (a, b, p) => new Vector3(0, 0, Angle(a.z, b.z, p)), t);

        public static TweenerCore<float> DOFade(this Graphic g, float endValue, float duration)
            => Alpha(() => g.color, c => g.color = c, endValue, duration, g);

        public static TweenerCore<float> DOFade(this SpriteRenderer r, float endValue, float duration)
            => Alpha(() => r.color, c => r.color = c, endValue, duration, r);

        public static TweenerCore<Color> DOColor(this Graphic g, Color endValue, float duration)
            => new TweenerCore<Color>(() => g.color, c => g.color = c, endValue, duration, Color.Lerp, g);
    }
}
