// Stand-in for Unity's Instantiate (copying objects the way its serializer does); the Unity engine
// is not available here.
// What is copied, per field of the component/ScriptableObject's own classes:
// - the project's classes: like Unity's serializer, public or [SerializeField] instance fields that are not
//   [NonSerialized], readonly or const, of a type Unity serializes (primitives, enums, string,
//   UnityEngine.Object references, the engine's structs and classes, [Serializable] classes/structs,
//   arrays and List<T> of those); other fields keep the new instance's initializer values;
// - the stand-in's own classes (built-in components such as Renderer, Text, Button): every instance field
//   (they stand for engine state that Unity copies), except .NET collections other than arrays and
//   List<T> (the copy keeps its own); delegates (e.g. a Button's onClick listeners) are copied with their
//   target re-pointed when it is an object of the copied tree (like persistent listeners; a lambda keeps
//   what it captured).
// References to objects inside the copied tree point to their copies; others are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    internal static class Cloner {
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        const int MaxDepth = 10;

        sealed class RefComparer : IEqualityComparer<Object> {
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation) {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null) sourceGo = sourceComponent.m_GameObject;
            if (sourceGo == null) return CloneAsset(original);

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefComparer());
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            SceneData scene = parent != null ? null : World.CurrentTargetScene();
            bool prefab = parent == null && World.s_CreatingPrefab;
            GameObject root = CopyTree(sourceGo, scene, prefab, map, pairs);
            root.m_Name = sourceGo.m_Name + "(Clone)";

            foreach (KeyValuePair<Component, Component> p in pairs) {
                CopyFields(p.Key, p.Value, map);
            }

            Transform rt = root.m_Transform;
            if (parent != null) {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
            }
            if (placed) {
                rt.rotation = rotation;
                rt.position = position;
            }
            if (parent != null) World.ChildrenChanged(parent);
            if (root.activeInHierarchy) World.ActiveChanged(root, false);

            if (sourceComponent != null) return map[sourceComponent];
            return root;
        }

        static GameObject CopyTree(GameObject source, SceneData scene, bool prefab, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs) {
            GameObject copy = new GameObject(source.m_Name, source.m_Transform.GetType(), scene, prefab);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            Transform st = source.m_Transform, ct = copy.m_Transform;
            ct.m_LocalPosition = st.m_LocalPosition;
            ct.m_LocalRotation = st.m_LocalRotation;
            ct.m_LocalScale = st.m_LocalScale;
            map[st] = ct;
            pairs.Add(new KeyValuePair<Component, Component>(st, ct));
            foreach (Component c in source.m_Components) {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = (Component)World.CreateInstance(c.GetType());
                n.m_GameObject = copy;
                Behaviour sb = c as Behaviour;
                if (sb != null) ((Behaviour)n).m_Enabled = sb.m_Enabled;
                copy.m_Components.Add(n);
                MonoBehaviour mb = n as MonoBehaviour;
                if (mb != null) World.RegisterBehaviour(mb);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform child in st.m_Children) {
                if (child.m_Destroyed) continue;
                GameObject cc = CopyTree(child.m_GameObject, null, false, map, pairs);
                cc.m_Transform.m_Parent = ct;
                ct.m_Children.Add(cc.m_Transform);
            }
            return copy;
        }

        // Instantiate of a ScriptableObject or another engine object (Material, Texture2D ...).
        static Object CloneAsset(Object original) {
            Object copy = (Object)World.CreateInstance(original.GetType());
            CopyFields(original, copy, new Dictionary<Object, Object>(new RefComparer()));
            copy.m_Name = original.m_Name + "(Clone)";
            return copy;
        }

        // ---- fields ----

        static bool IsCoreType(Type t) {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(ScriptableObject);
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map) {
            for (Type t = source.GetType(); t != null && t != typeof(object) && !IsCoreType(t); t = t.BaseType) {
                CopyDeclaredFields(t, source, target, map, 0);
            }
        }

        static void CopyDeclaredFields(Type t, object source, object target, Dictionary<Object, Object> map, int depth) {
            bool engine = t.Assembly == s_Engine;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                if (!engine && !IsSerializedField(f)) continue;
                object value;
                if (!CopyValue(f.GetValue(source), f.FieldType, engine, map, depth, out value)) continue;
                f.SetValue(target, value);
            }
        }

        static bool IsSerializedField(FieldInfo f) {
            if (f.IsInitOnly || f.IsLiteral) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollection) {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == s_Engine) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            }
            if (t.IsAbstract || t.IsInterface || t == typeof(object)) return false;
            if (t.IsGenericType && t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // The copy of one field value; false when the field is left as the new instance has it.
        static bool CopyValue(object value, Type declared, bool engine, Dictionary<Object, Object> map, int depth, out object result) {
            result = null;
            if (value == null) {
                // Unity's serializer never gives the project's classes a null string, array, list or
                // [Serializable] object: the copy gets an empty one.
                if (!engine && depth < MaxDepth) result = EmptyValue(declared);
                return true;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) {
                result = value;
                return true;
            }
            Object uo = value as Object;
            if (uo != null || typeof(Object).IsAssignableFrom(t)) {
                Object mapped;
                result = map.TryGetValue((Object)value, out mapped) ? mapped : value;
                return true;
            }
            Delegate d = value as Delegate;
            if (d != null) {
                if (!engine) return false;
                result = CopyDelegate(d, map);
                return true;
            }
            if (depth >= MaxDepth) return false;
            if (t.IsArray) {
                Array a = (Array)value;
                if (a.Rank != 1) return false;
                Type et = t.GetElementType();
                Array copy = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) {
                    object e;
                    if (!CopyValue(a.GetValue(i), et, engine, map, depth + 1, out e)) return false;
                    copy.SetValue(e, i);
                }
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                Type et = t.GetGenericArguments()[0];
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) {
                    object e;
                    if (!CopyValue(item, et, engine, map, depth + 1, out e)) return false;
                    copy.Add(e);
                }
                result = copy;
                return true;
            }
            if (t.IsValueType && (t.Assembly == s_Engine || !t.IsDefined(typeof(SerializableAttribute), false))) {
                // The engine's structs (Vector3, Color ...) are plain values.
                result = value;
                return true;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System")) {
                // Other .NET collections (Dictionary, HashSet ...) keep the new instance's own; other .NET
                // objects (a System.Type ...) are shared by the engine's fields.
                if (!engine || t.IsGenericType) return false;
                result = value;
                return true;
            }
            bool deep = t.Assembly == s_Engine || t.IsDefined(typeof(SerializableAttribute), false);
            if (!deep) return false;
            object target = World.CreateInstance(t);
            for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType) {
                CopyDeclaredFields(bt, value, target, map, depth + 1);
            }
            result = target;
            return true;
        }

        // A new component or ScriptableObject of the project's classes gets what Unity's serializer gives
        // it: an empty string, array, list or [Serializable] object for each serialized field left null.
        internal static void FillSerializedDefaults(object target) {
            for (Type t = target.GetType(); t != null && t.Assembly != s_Engine; t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializedField(f) || f.GetValue(target) != null) continue;
                    f.SetValue(target, EmptyValue(f.FieldType));
                }
            }
        }

        static object EmptyValue(Type declared) {
            if (declared == typeof(string)) return "";
            if (typeof(Object).IsAssignableFrom(declared)) return null;
            if (declared.IsArray) return Array.CreateInstance(declared.GetElementType(), 0);
            if (declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(declared);
            if (!declared.IsValueType && !declared.IsAbstract && (declared.IsDefined(typeof(SerializableAttribute), false)
                || declared.Assembly == s_Engine && declared.GetConstructor(Type.EmptyTypes) != null)) return World.CreateInstance(declared);
            return null;
        }

        static Delegate CopyDelegate(Delegate d, Dictionary<Object, Object> map) {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList()) {
                Delegate copy = single;
                Object target = single.Target as Object;
                Object mapped;
                if (target != null && map.TryGetValue(target, out mapped)) {
                    copy = Delegate.CreateDelegate(single.GetType(), mapped, single.Method);
                }
                result = Delegate.Combine(result, copy);
            }
            return result;
        }
    }
}
