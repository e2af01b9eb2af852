// Stand-in for UnityEngine.ScriptableObject and UnityEngine.TextAsset (the Unity engine is not available here).
using System;
using System.Text;

namespace UnityEngine {
    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type) {
            ScriptableObject so = (ScriptableObject)World.CreateInstance(type);
            Cloner.FillSerializedDefaults(so);
            return so;
        }
    }

    public class TextAsset : Object {
        readonly byte[] m_Bytes;

        // Unity's text assets come from files in the project; the start code makes them with these
        // (the byte[] one is the stand-in's addition, for binary scenario files).
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
        public TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
    }
}
