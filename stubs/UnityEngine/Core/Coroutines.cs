// Stand-in for Unity's coroutine scheduler and its yield instructions (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class YieldInstruction { }

    // Waits the given seconds of scaled time (Time.time).
    public sealed class WaitForSeconds : YieldInstruction {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal Coroutine m_WaitingFor;
        internal float m_ResumeTime = float.NegativeInfinity;
        internal int m_YieldFrame;
        internal bool m_Done;

        internal Coroutine() { }
    }

    internal static class Coroutines {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static void Clear() { s_Running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Stack.Push(routine);
            s_Running.Add(c);
            Step(c);
            return c;
        }

        // Ends the owner's coroutines (its object was deactivated or destroyed).
        internal static void StopAll(MonoBehaviour owner) {
            foreach (Coroutine c in s_Running) {
                if (ReferenceEquals(c.m_Owner, owner)) c.m_Done = true;
            }
        }

        // Once a frame, after Update: resume every coroutine whose wait is over (never in the frame it
        // yielded in).
        internal static void Tick() {
            Coroutine[] snapshot = s_Running.ToArray();
            foreach (Coroutine c in snapshot) {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
                if (c.m_YieldFrame >= Time.frameCount) continue;
                if (c.m_WaitingFor != null && !c.m_WaitingFor.m_Done) continue;
                if (Time.time < c.m_ResumeTime) continue;
                Step(c);
            }
            s_Running.RemoveAll(x => x.m_Done);
        }

        // Advances the routine (and the enumerators it yields, which run nested) to its next wait.
        static void Step(Coroutine c) {
            c.m_YieldFrame = Time.frameCount;
            c.m_WaitingFor = null;
            c.m_ResumeTime = float.NegativeInfinity;
            while (c.m_Stack.Count > 0 && !c.m_Done) {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try {
                    more = top.MoveNext();
                } catch (Exception e) {
                    Debug.LogException(e);
                    c.m_Done = true;
                    return;
                }
                if (!more) {
                    c.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null) {
                    c.m_Stack.Push(nested);
                    continue;
                }
                Coroutine other = y as Coroutine;
                if (other != null) {
                    if (!other.m_Done) c.m_WaitingFor = other;
                    return;
                }
                WaitForSeconds wait = y as WaitForSeconds;
                if (wait != null) {
                    c.m_ResumeTime = Time.time + wait.m_Seconds;
                    return;
                }
                // null and anything else: the next frame.
                return;
            }
            c.m_Done = true;
        }
    }
}
