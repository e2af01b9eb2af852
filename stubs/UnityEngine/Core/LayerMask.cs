// Stand-in for UnityEngine.LayerMask (the Unity engine is not available here).
// The layer names are Unity's built-in ones plus the project's (ObjectManager asks for "Floor2").
using System;

namespace UnityEngine {
    [Serializable]
    public struct LayerMask {
        int m_Mask;

        static readonly string[] s_Names = {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "Floor2"
        };

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal) {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        // The layer's number, or -1 for an unknown name.
        public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
    }
}
