// Stand-in for UnityEngine.GameObject (the Unity engine is not available here).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        string m_Tag = "Untagged";
        int m_Layer;
        // Read on root objects only (children follow their root).
        internal SceneData m_Scene;
        internal bool m_IsPrefab;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        // A Transform-derived type in the list (e.g. typeof(RectTransform)) becomes the transform.
        public GameObject(string name, params Type[] components) {
            Type transformType = typeof(Transform);
            foreach (Type t in components) {
                if (typeof(Transform).IsAssignableFrom(t)) transformType = t;
            }
            Init(name, transformType, World.CurrentTargetScene(), World.s_CreatingPrefab);
            foreach (Type t in components) {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        // For Instantiate: a bare object with the given transform type and no lifecycle yet.
        internal GameObject(string name, Type transformType, SceneData scene, bool prefab) {
            Init(name, transformType, scene, prefab);
        }

        void Init(string name, Type transformType, SceneData scene, bool prefab) {
            m_Name = name;
            m_Scene = scene;
            m_IsPrefab = prefab;
            m_Transform = (Transform)World.CreateInstance(transformType);
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            World.Register(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        public string tag {
            get { return m_Tag; }
            // Any string is stored as the tag here, while Unity throws when the tag is not defined
            // in its tag list.
            set { m_Tag = value; }
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        public int layer {
            get { return m_Layer; }
            // Any int is kept as the layer here, while Unity rejects values outside 0 to 31 with
            // an error.
            set { m_Layer = value; }
        }

        internal GameObject root {
            get {
                Transform t = m_Transform;
                while (t.m_Parent != null) t = t.m_Parent;
                return t.m_GameObject;
            }
        }

        // The loaded scene the object belongs to (default/invalid for objects made outside any scene).
        public Scene scene {
            get {
                SceneData s = root.m_Scene;
                return s == null ? default(Scene) : new Scene(s.handle);
            }
        }

        // ---- activity ----

        public bool activeSelf { get { return m_ActiveSelf; } }

        // Prefabs (EngineHost.CreatePrefab) are never active in the hierarchy.
        public bool activeInHierarchy {
            get {
                if (!m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                if (p == null) return !m_IsPrefab;
                return p.m_GameObject.activeInHierarchy;
            }
        }

        // Active through its own hierarchy, prefab or not (what the GetComponent*In* searches look at).
        internal bool activeInTree {
            get {
                for (Transform t = m_Transform; t != null; t = t.m_Parent) {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value) {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            World.ActiveChanged(this, was);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType) { return World.AddComponent(this, componentType); }

        /// <summary>
        /// Any T is accepted and simply gives its default when nothing matches, while Unity throws
        /// an ArgumentException when T is neither a Component type nor an interface.
        /// </summary>
        public T GetComponent<T>() {
            foreach (Component c in m_Components) {
                if (c is T found) return found;
            }
            return default(T);
        }

        public Component GetComponent(Type type) {
            foreach (Component c in m_Components) {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component) {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        // Depth first, this object first (searched even when inactive); children on inactive objects
        // only with includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive) {
            if (!includeInactive && !activeInTree) return GetComponent<T>();
            return FindInChildren<T>(this, includeInactive);
        }

        static T FindInChildren<T>(GameObject go, bool includeInactive) {
            T own = go.GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in go.m_Transform.m_Children) {
                if (!includeInactive && !child.m_GameObject.m_ActiveSelf) continue;
                T found = FindInChildren<T>(child.m_GameObject, includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            List<T> result = new List<T>();
            if (includeInactive || activeInTree) CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result) {
            foreach (Component c in go.m_Components) {
                if (c is T found) result.Add(found);
            }
            foreach (Transform child in go.m_Transform.m_Children) {
                if (!includeInactive && !child.m_GameObject.m_ActiveSelf) continue;
                CollectInChildren(child.m_GameObject, includeInactive, result);
            }
        }

        // This object, then its parents (active objects only).
        public T GetComponentInParent<T>() {
            if (!activeInTree) return default(T);
            for (Transform t = m_Transform; t != null; t = t.m_Parent) {
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // ---- find ----

        // An active object by name, or by a path of names ("Canvas/MainMenu/NewGame"; a leading '/'
        // means the path starts at a root object).
        public static GameObject Find(string name) {
            if (string.IsNullOrEmpty(name)) return null;
            bool fromRoot = name[0] == '/';
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in World.GameObjectsSnapshot()) {
                if (!go.activeInHierarchy || go.m_Name != parts[parts.Length - 1]) continue;
                Transform t = go.m_Transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--) {
                    t = t.m_Parent;
                    if (t == null || t.m_GameObject.m_Name != parts[i]) { ok = false; break; }
                }
                if (ok && fromRoot && t.m_Parent != null) ok = false;
                if (ok) return go;
            }
            return null;
        }
    }
}
