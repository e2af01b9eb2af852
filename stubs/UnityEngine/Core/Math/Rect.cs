// Stand-in for UnityEngine.Rect (the Unity engine is not available here).
using System;

namespace UnityEngine {
    [Serializable]
    public struct Rect {
        float m_XMin;
        float m_YMin;
        float m_Width;
        float m_Height;

        public Rect(float x, float y, float width, float height) {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        public float width { get { return m_Width; } set { m_Width = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public Vector2 min { get { return new Vector2(m_XMin, m_YMin); } }
        public Vector2 max { get { return new Vector2(m_XMin + m_Width, m_YMin + m_Height); } }

        /// <summary>
        /// Unlike Unity's two-decimal format, the numbers print in the current culture's default
        /// form.
        /// </summary>
        public override string ToString() { return "(x:" + m_XMin + ", y:" + m_YMin + ", width:" + m_Width + ", height:" + m_Height + ")"; }
    }
}
