// Stand-in for UnityEngine.Transform (the Unity engine is not available here).
// A GameObject gets a subclass of Transform (e.g. the UI's RectTransform) as its transform when it is
// made with `new GameObject(name, typeof(RectTransform), ...)` (any Transform-derived type in the list),
// or when AddComponent<RectTransform>() is called on it later (the plain Transform is then replaced,
// keeping its place, children and local values). A subclass needs a parameterless constructor
// (protected is enough); its own fields are copied by Instantiate like any built-in component's.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public enum Space {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable {
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        protected Transform() { }

        // ---- hierarchy ----

        public Transform parent {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays) {
            World.SetParent(this, p, worldPositionStays);
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public void SetAsFirstSibling() {
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Insert(0, this);
            World.ChildrenChanged(m_Parent);
        }

        public void SetAsLastSibling() {
            if (m_Parent == null) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Add(this);
            World.ChildrenChanged(m_Parent);
        }

        // A child by name, or a path of names separated by '/' (inactive children included).
        public Transform Find(string n) {
            Transform current = this;
            foreach (string part in n.Split('/')) {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in current.m_Children) {
                    if (c.m_GameObject.m_Name == part) { next = c; break; }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        // Children by index, read live as Unity's enumerator does.
        public IEnumerator GetEnumerator() { return new ChildEnumerator(this); }

        class ChildEnumerator : IEnumerator {
            readonly Transform outer;
            int index = -1;
            public ChildEnumerator(Transform outer) { this.outer = outer; }
            public object Current { get { return outer.GetChild(index); } }
            public bool MoveNext() { return ++index < outer.childCount; }
            public void Reset() { index = -1; }
        }

        // ---- local values ----

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = Quaternion.Normalize(value); } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 localEulerAngles {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        // ---- world values ----

        public Vector3 position {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set {
                Quaternion q = Quaternion.Normalize(value);
                m_LocalRotation = m_Parent == null ? q : Quaternion.Normalize(Quaternion.Inverse(m_Parent.rotation) * q);
            }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        // The product of the scales up the hierarchy (exact without rotated, non-uniformly scaled parents).
        public Vector3 lossyScale {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Matrix4x4 localToWorldMatrix {
            get {
                Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }

        internal Vector3 TransformPoint(Vector3 p) {
            Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }

        internal Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 v = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            v = Quaternion.Inverse(m_LocalRotation) * (v - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        internal Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void Translate(Vector3 translation, Space relativeTo) {
            if (relativeTo == Space.World) position += translation;
            else position += TransformDirection(translation);
        }
    }
}
