// Stand-in for UnityEngine.AnimationCurve and UnityEngine.Keyframe (the Unity engine is not available here).
// Evaluate is linear between keys (Unity's tangents are not used) and holds the end values outside them.
using System;

namespace UnityEngine {
    [Serializable]
    public struct Keyframe {
        float m_Time;
        float m_Value;

        public Keyframe(float time, float value) {
            m_Time = time;
            m_Value = value;
        }

        public float time { get { return m_Time; } }
        public float value { get { return m_Value; } }
    }

    [Serializable]
    public class AnimationCurve {
        Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) {
            m_Keys = (Keyframe[])keys.Clone();
            Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
        }

        public AnimationCurve() : this(new Keyframe[0]) { }

        public float Evaluate(float time) {
            if (m_Keys.Length == 0) return 0f;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 1; i < m_Keys.Length; i++) {
                Keyframe b = m_Keys[i];
                if (time <= b.time) {
                    Keyframe a = m_Keys[i - 1];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return last.value;
        }
    }
}
