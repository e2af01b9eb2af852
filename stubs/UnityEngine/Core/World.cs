// Stand-in for Unity's player loop and object bookkeeping (the Unity engine is not available here).
// One world per process; EngineHost (Host.cs) drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    internal static class World {
        static int s_NextInstanceID;
        internal static bool s_CreatingPrefab;
        internal static SceneData s_LoadingTarget;
        // While a scene's build code runs, Awake/OnEnable wait until the whole scene exists, as when
        // Unity loads a scene file; then they run in the order the behaviours were woken.
        internal static List<MonoBehaviour> s_DeferredWakes;

        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_DelayedDestroy = new List<KeyValuePair<Object, float>>();

        internal static int NextInstanceID() { return ++s_NextInstanceID; }

        internal static SceneData CurrentTargetScene() {
            if (s_CreatingPrefab) return null;
            return s_LoadingTarget ?? SceneManager.s_Active;
        }

        internal static void Register(GameObject go) { s_GameObjects.Add(go); }

        internal static void RegisterBehaviour(MonoBehaviour mb) { s_Behaviours.Add(mb); }

        internal static List<GameObject> GameObjectsSnapshot() {
            List<GameObject> result = new List<GameObject>(s_GameObjects.Count);
            foreach (GameObject go in s_GameObjects) {
                if (!go.m_Destroyed) result.Add(go);
            }
            return result;
        }

        // A new instance running the type's constructor and field initializers (any visibility).
        internal static object CreateInstance(Type type) {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return ctor.Invoke(null);
            object o = RuntimeHelpers.GetUninitializedObject(type);
            Object uo = o as Object;
            if (uo != null) uo.m_InstanceID = NextInstanceID();
            return o;
        }

        // ---- messages ----

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo Message(Type type, string name) {
            Dictionary<string, MethodInfo> table;
            if (!s_Messages.TryGetValue(type, out table)) {
                table = new Dictionary<string, MethodInfo>();
                s_Messages[type] = table;
            }
            MethodInfo m;
            if (table.TryGetValue(name, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType) {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            table[name] = m;
            return m;
        }

        // Calls the message if the behaviour's type has it; an exception is logged, as Unity does.
        internal static void Send(MonoBehaviour mb, string message) {
            MethodInfo m = Message(mb.GetType(), message);
            if (m == null) return;
            try {
                object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && message == "Start") mb.StartCoroutine(routine);
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }

        internal static void RunDeferredWakes(List<MonoBehaviour> wakes) {
            foreach (MonoBehaviour mb in wakes) {
                if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Wake(mb);
            }
        }

        // ---- components and activity ----

        internal static Component AddComponent(GameObject go, Type type) {
            if (go.m_Destroyed) throw new MissingReferenceException("The GameObject has been destroyed.");
            if (typeof(Transform).IsAssignableFrom(type)) {
                if (type.IsInstanceOfType(go.m_Transform)) return go.m_Transform;
                ReplaceTransform(go, type);
                return go.m_Transform;
            }
            // Only the first type named by each RequireComponent is added here, while Unity adds
            // every type the attribute names.
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            }
            Component c = (Component)CreateInstance(type);
            Cloner.FillSerializedDefaults(c);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) {
                s_Behaviours.Add(mb);
                if (go.activeInHierarchy) Wake(mb);
            }
            return c;
        }

        static void ReplaceTransform(GameObject go, Type type) {
            Transform old = go.m_Transform;
            Transform t = (Transform)CreateInstance(type);
            t.m_GameObject = go;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            if (t.m_Parent != null) t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
            foreach (Transform child in old.m_Children) {
                child.m_Parent = t;
                t.m_Children.Add(child);
            }
            old.m_Children.Clear();
            go.m_Components[go.m_Components.IndexOf(old)] = t;
            go.m_Transform = t;
            old.m_Destroyed = true;
        }

        // Awake once, then OnEnable (when enabled); Start waits for the next Start phase.
        static void Wake(MonoBehaviour mb) {
            if (s_DeferredWakes != null) {
                if (!s_DeferredWakes.Contains(mb)) s_DeferredWakes.Add(mb);
                return;
            }
            if (!mb.m_Awoken) {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled && !mb.m_EnableCalled) {
                mb.m_EnableCalled = true;
                Send(mb, "OnEnable");
            }
            if (!mb.m_Started && !mb.m_PendingStart) {
                mb.m_PendingStart = true;
                s_PendingStart.Add(mb);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value) {
            if (b.m_Enabled == value) return;
            b.m_Enabled = value;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_Destroyed || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) return;
            if (value) {
                Wake(mb);
            } else if (mb.m_EnableCalled) {
                mb.m_EnableCalled = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive) {
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            else if (wasActive && !now) Deactivate(go);
        }

        static void Activate(GameObject go) {
            foreach (Component c in go.m_Components.ToArray()) {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed) Wake(mb);
                if (!go.activeInHierarchy) return;
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) {
                if (child.m_GameObject.activeInHierarchy) Activate(child.m_GameObject);
            }
        }

        static void Deactivate(GameObject go) {
            foreach (Component c in go.m_Components.ToArray()) {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (mb.m_EnableCalled) {
                    mb.m_EnableCalled = false;
                    Send(mb, "OnDisable");
                }
                Coroutines.StopAll(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) {
                if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
            }
        }

        // ---- hierarchy ----

        internal static void SetParent(Transform t, Transform p, bool worldPositionStays) {
            if (ReferenceEquals(p, t.m_Parent)) return;
            for (Transform x = p; x != null; x = x.m_Parent) {
                if (ReferenceEquals(x, t)) {
                    Debug.LogError("Cannot make a GameObject a child of itself or of its own children.");
                    return;
                }
            }
            GameObject go = t.m_GameObject;
            bool was = go.activeInHierarchy;
            Vector3 wp = t.position;
            Quaternion wr = t.rotation;
            Vector3 ws = t.lossyScale;
            GameObject oldRoot = go.root;
            Transform old = t.m_Parent;
            if (old != null) old.m_Children.Remove(t);
            t.m_Parent = p;
            if (p != null) {
                p.m_Children.Add(t);
            } else {
                go.m_Scene = oldRoot.m_Scene;
                go.m_IsPrefab = oldRoot.m_IsPrefab;
            }
            if (worldPositionStays) {
                t.rotation = wr;
                t.position = wp;
                if (p != null) {
                    Vector3 ps = p.lossyScale;
                    t.m_LocalScale = new Vector3(ps.x == 0f ? 0f : ws.x / ps.x, ps.y == 0f ? 0f : ws.y / ps.y, ps.z == 0f ? 0f : ws.z / ps.z);
                } else {
                    t.m_LocalScale = ws;
                }
            }
            // Only the old and new parents get OnTransformChildrenChanged; the moved object itself
            // gets no OnTransformParentChanged here, unlike Unity, which sends it when the parent
            // changes.
            if (old != null) ChildrenChanged(old);
            if (p != null) ChildrenChanged(p);
            ActiveChanged(go, was);
        }

        internal static void ChildrenChanged(Transform parent) {
            GameObject go = parent.m_GameObject;
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray()) {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_Awoken && !mb.m_Destroyed) Send(mb, "OnTransformChildrenChanged");
            }
        }

        // ---- find ----

        internal static IEnumerable<Object> FindObjects(Type type) {
            for (int i = 0; i < s_GameObjects.Count; i++) {
                GameObject go = s_GameObjects[i];
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.m_Components) {
                    if (type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t) {
            if (t > 0f) {
                s_DelayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
                return;
            }
            if (obj.m_DestroyQueued) return;
            obj.m_DestroyQueued = true;
            s_DestroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj) {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null) {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform) {
                obj.m_DestroyQueued = false;
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null) {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) {
                    if (mb.m_EnableCalled) {
                        mb.m_EnableCalled = false;
                        Send(mb, "OnDisable");
                    }
                    if (mb.m_Awoken) Send(mb, "OnDestroy");
                    Coroutines.StopAll(mb);
                }
                c.m_GameObject.m_Components.Remove(c);
            }
            obj.m_Destroyed = true;
        }

        // OnDisable throughout the tree, then OnDestroy on each object (parents first), then it is gone.
        static void DestroyGameObject(GameObject go) {
            if (go.activeInHierarchy) Deactivate(go);
            CallOnDestroy(go);
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.m_Transform);
            MarkDestroyed(go);
            if (parent != null && !parent.m_Destroyed) ChildrenChanged(parent);
        }

        static void CallOnDestroy(GameObject go) {
            foreach (Component c in go.m_Components.ToArray()) {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_Awoken && !mb.m_Destroyed) Send(mb, "OnDestroy");
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) CallOnDestroy(child.m_GameObject);
        }

        static void MarkDestroyed(GameObject go) {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) {
                c.m_Destroyed = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Coroutines.StopAll(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children) MarkDestroyed(child.m_GameObject);
        }

        // ---- frame phases (called by EngineHost.Frame) ----

        internal static void RunStarts() {
            while (true) {
                List<MonoBehaviour> ready = new List<MonoBehaviour>();
                s_PendingStart.RemoveAll(mb => {
                    if (mb.m_Destroyed || mb.m_Started) {
                        mb.m_PendingStart = false;
                        return true;
                    }
                    if (mb.m_Enabled && mb.m_GameObject.activeInHierarchy) {
                        ready.Add(mb);
                        return true;
                    }
                    return false;
                });
                if (ready.Count == 0) return;
                foreach (MonoBehaviour mb in ready) {
                    mb.m_PendingStart = false;
                    if (mb.m_Destroyed || mb.m_Started) continue;
                    if (!mb.m_Enabled || !mb.m_GameObject.activeInHierarchy) {
                        mb.m_PendingStart = true;
                        s_PendingStart.Add(mb);
                        continue;
                    }
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            }
        }

        // Update / LateUpdate / OnGUI on every started, enabled behaviour of an active object.
        internal static void Broadcast(string message) {
            MonoBehaviour[] snapshot = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot) {
                if (mb.m_Destroyed || !mb.m_Started || !mb.m_Enabled) continue;
                if (Message(mb.GetType(), message) == null) continue;
                if (!mb.m_GameObject.activeInHierarchy) continue;
                Send(mb, message);
            }
        }

        // Sent to the behaviours of every active object (host quit).
        internal static void SendToAllActive(string message) {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) {
                if (mb.m_Destroyed || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) continue;
                Send(mb, message);
            }
        }

        internal static void ProcessDestroys() {
            for (int i = 0; i < s_DelayedDestroy.Count; i++) {
                if (Time.time >= s_DelayedDestroy[i].Value) {
                    Object o = s_DelayedDestroy[i].Key;
                    s_DelayedDestroy.RemoveAt(i--);
                    if (!o.m_Destroyed) QueueDestroy(o, 0f);
                }
            }
            while (s_DestroyQueue.Count > 0) {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            s_GameObjects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        // Destroys every object at once, without messages (EngineHost.Reset / Quit).
        internal static void DestroyAll(bool sendMessages) {
            if (sendMessages) {
                foreach (GameObject go in GameObjectsSnapshot()) {
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
                }
            }
            foreach (GameObject go in s_GameObjects) {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_PendingStart.Clear();
            s_DestroyQueue.Clear();
            s_DelayedDestroy.Clear();
            Coroutines.Clear();
            s_LoadingTarget = null;
            s_CreatingPrefab = false;
        }
    }
}
