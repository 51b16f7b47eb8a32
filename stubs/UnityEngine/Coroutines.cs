// Stand-in for the Unity engine's coroutine scheduler and yield instructions (UnityEngine); only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Other }
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_Frame;
        internal float m_Until;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_All.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var c in s_All.ToArray())
                if (c.m_Owner == (object)owner && which(c)) { c.m_Done = true; s_All.Remove(c); }
        }
        internal static void StopAll(MonoBehaviour owner) => Stop(owner, c => true);

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                bool more;
                try { more = co.m_Routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (co.m_Done) return;
                if (!more) { Finish(co); return; }
                co.m_Frame = Time.frameCount;
                switch (co.m_Routine.Current)
                {
                    case WaitForSeconds w: co.m_Wait = Coroutine.Wait.Seconds; co.m_Until = Time.time + w.m_Seconds; return;
                    case WaitForFixedUpdate _: co.m_Wait = Coroutine.Wait.Fixed; return;
                    case WaitForEndOfFrame _: co.m_Wait = Coroutine.Wait.EndOfFrame; co.m_Frame = EngineHost.s_EndOfFrameCount; return;
                    case Coroutine child: if (child.m_Done) continue; co.m_Wait = Coroutine.Wait.Other; child.m_Waiters.Add(co); return;
                    // Any other yielded value, a nested IEnumerator included, only waits one
                    // frame; Unity runs a yielded IEnumerator as a nested coroutine.
                    default: co.m_Wait = Coroutine.Wait.Frame; return;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_All.Remove(co);
            foreach (var w in co.m_Waiters) if (!w.m_Done) Step(w);
        }

        // Resumes the coroutines waiting for the given kind of point in the frame.
        internal static void Resume(Coroutine.Wait kind)
        {
            foreach (var co in s_All.ToArray())
            {
                if (co.m_Done) continue;
                bool go = kind switch
                {
                    Coroutine.Wait.Fixed => co.m_Wait == kind && co.m_Frame < Time.frameCount,
                    Coroutine.Wait.EndOfFrame => co.m_Wait == kind && co.m_Frame < EngineHost.s_EndOfFrameCount,
                    _ => co.m_Frame < Time.frameCount && (co.m_Wait == Coroutine.Wait.Frame
                        || co.m_Wait == Coroutine.Wait.Seconds && Time.time >= co.m_Until - 1e-4f),
                };
                if (go) Step(co);
            }
        }
    }
}
