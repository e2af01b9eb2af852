// Stand-in for UnityEngine.Object (the Unity engine is not available here).
// A destroyed Object compares equal to null (==, != and the bool conversion), as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Base of engine objects: each takes an instance ID from World when constructed, which is also
    /// its hash code; a Component reads and writes its GameObject's name, and Instantiate, Destroy
    /// and the Find calls pass their work to Cloner and World.
    /// </summary>
    public class Object {
        internal int m_InstanceID;
        internal bool m_Destroyed;
        internal bool m_DestroyQueued;
        internal string m_Name = "";

        public Object() {
            m_InstanceID = World.NextInstanceID();
        }

        public string name {
            get {
                Component c = this as Component;
                if (c != null) return c.m_GameObject != null ? c.m_GameObject.m_Name : "";
                return m_Name;
            }
            set {
                Component c = this as Component;
                if (c != null) {
                    if (c.m_GameObject != null) c.m_GameObject.m_Name = value;
                    return;
                }
                m_Name = value;
            }
        }

        public int GetInstanceID() { return m_InstanceID; }

        static bool IsNullOrDestroyed(Object o) { return (object)o == null || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y) {
            bool xNull = IsNullOrDestroyed(x);
            bool yNull = IsNullOrDestroyed(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNullOrDestroyed(exists); }

        public override bool Equals(object other) {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return m_InstanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object {
            return (T)Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return (T)Cloner.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
            return (T)Cloner.Clone(original, parent, true, position, rotation);
        }

        // ---- Destroy ----

        // The object goes at the end of the current frame (after LateUpdate); with t > 0, t seconds
        // (scaled time) later.
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) {
            if (IsNullOrDestroyed(obj)) return;
            World.QueueDestroy(obj, t);
        }

        // ---- Find ----

        // Components on active GameObjects in the world (every loaded scene and the scene-less objects);
        // prefabs (EngineHost.CreatePrefab) are not found.
        public static Object FindObjectOfType(Type type) {
            foreach (Object o in World.FindObjects(type)) return o;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            List<T> result = new List<T>();
            foreach (Object o in World.FindObjects(typeof(T))) result.Add((T)o);
            return result.ToArray();
        }
    }
}
