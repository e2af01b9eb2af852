// Stand-in for UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode) and
// UnityEngine.AsyncOperation (the Unity engine is not available here).
// There are no scene files: a scene is built by code registered with SceneManager.RegisterScene.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    // A scene load or unload; it completes at the start of a later frame (EngineHost.Frame).
    public class AsyncOperation : YieldInstruction {
        bool m_IsDone;
        Action<AsyncOperation> m_Completed;

        internal AsyncOperation() { }

        public bool isDone { get { return m_IsDone; } }
        /// <summary>
        /// Progress is only 0 before completion and 1 after it here, while Unity's progress passes
        /// through values in between while a load runs.
        /// </summary>
        public float progress { get { return m_IsDone ? 1f : 0f; } }

        // A handler added after completion is called at once, as in Unity.
        public event Action<AsyncOperation> completed {
            add {
                if (m_IsDone) value(this);
                else m_Completed += value;
            }
            remove { m_Completed -= value; }
        }

        internal void Complete() {
            m_IsDone = true;
            Action<AsyncOperation> handlers = m_Completed;
            m_Completed = null;
            if (handlers == null) return;
            foreach (Action<AsyncOperation> h in handlers.GetInvocationList()) {
                try {
                    h(this);
                } catch (Exception e) {
                    Debug.LogException(e);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode {
        Single = 0,
        Additive = 1
    }

    internal sealed class SceneData {
        internal int handle;
        internal int buildIndex;
        internal string name;
        internal bool isLoaded;
    }

    public struct Scene : IEquatable<Scene> {
        readonly int m_Handle;

        internal Scene(int handle) { m_Handle = handle; }

        internal SceneData data { get { return SceneManager.Lookup(m_Handle); } }

        public string name { get { SceneData d = data; return d == null ? null : d.name; } }
        public int buildIndex { get { SceneData d = data; return d == null ? -1 : d.buildIndex; } }
        public bool isLoaded { get { SceneData d = data; return d != null && d.isLoaded; } }

        // The scene's root objects (destroyed ones left out).
        public GameObject[] GetRootGameObjects() {
            List<GameObject> result = new List<GameObject>();
            SceneData d = data;
            // A scene that is unknown or already unloaded gives an empty array here, while Unity
            // throws an ArgumentException for a scene that is not loaded.
            if (d == null) return result.ToArray();
            foreach (GameObject go in World.GameObjectsSnapshot()) {
                if (go.m_Transform.m_Parent == null && go.m_Scene == d && !go.m_IsPrefab) result.Add(go);
            }
            return result.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public bool Equals(Scene other) { return m_Handle == other.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && Equals(s); }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager {
        sealed class Registration {
            internal int buildIndex;
            internal string name;
            internal Action build;
        }

        sealed class PendingOp {
            internal bool load;
            internal LoadSceneMode mode;
            internal SceneData scene;
            internal Registration registration;
            internal AsyncOperation operation;
        }

        static readonly Dictionary<int, Registration> s_Registered = new Dictionary<int, Registration>();
        static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>();
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<PendingOp> s_Pending = new List<PendingOp>();
        static int s_NextHandle;
        internal static SceneData s_Active;

        // The stand-in's addition (Unity has no such call; its scenes are files in the build settings):
        // registers the code that builds a scene. Loading the scene runs `build`; every GameObject
        // created while it runs belongs to that scene. Registrations survive EngineHost.Reset.
        public static void RegisterScene(int buildIndex, string name, Action build) {
            Registration r = new Registration();
            r.buildIndex = buildIndex;
            r.name = name;
            r.build = build;
            s_Registered[buildIndex] = r;
        }

        internal static SceneData Lookup(int handle) {
            SceneData d;
            return s_Scenes.TryGetValue(handle, out d) ? d : null;
        }

        public static int sceneCount { get { return s_Loaded.Count; } }

        public static Scene GetSceneAt(int index) {
            if (index < 0 || index >= s_Loaded.Count) throw new ArgumentException("Invalid scene index");
            return new Scene(s_Loaded[index].handle);
        }

        public static Scene GetActiveScene() {
            return s_Active == null ? default(Scene) : new Scene(s_Active.handle);
        }

        public static bool SetActiveScene(Scene scene) {
            SceneData d = scene.data;
            if (d == null || !d.isLoaded) {
                Debug.LogError("SceneManager.SetActiveScene failed; scene is not loaded and therefore cannot be set active");
                return false;
            }
            s_Active = d;
            return true;
        }

        // A loaded scene with that build index (invalid when none is loaded).
        public static Scene GetSceneByBuildIndex(int buildIndex) {
            foreach (SceneData d in s_Loaded) {
                if (d.buildIndex == buildIndex) return new Scene(d.handle);
            }
            return default(Scene);
        }

        // Like Unity, the load completes on the next frame.
        public static void LoadScene(string sceneName) {
            Registration r = null;
            foreach (Registration x in s_Registered.Values) {
                if (x.name == sceneName) r = x;
            }
            if (r == null) {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
                return;
            }
            Queue(r, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) {
            return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) {
            Registration r;
            if (!s_Registered.TryGetValue(sceneBuildIndex, out r)) {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been registered.");
                return null;
            }
            return Queue(r, mode);
        }

        static AsyncOperation Queue(Registration r, LoadSceneMode mode) {
            PendingOp op = new PendingOp();
            op.load = true;
            op.mode = mode;
            op.registration = r;
            op.operation = new AsyncOperation();
            s_Pending.Add(op);
            return op.operation;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene) {
            SceneData d = scene.data;
            if (d == null || !d.isLoaded) {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            // Unloading the only loaded scene is accepted here and leaves no scene loaded or
            // active, while Unity refuses to unload the last loaded scene.
            PendingOp op = new PendingOp();
            op.load = false;
            op.scene = d;
            op.operation = new AsyncOperation();
            s_Pending.Add(op);
            return op.operation;
        }

        // Start of a frame: finish the loads and unloads asked for before it, in order.
        internal static void ProcessPending() {
            if (s_Pending.Count == 0) return;
            PendingOp[] ops = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (PendingOp op in ops) {
                if (op.load) Load(op);
                else Unload(op.scene);
                op.operation.Complete();
            }
        }

        static void Load(PendingOp op) {
            if (op.mode == LoadSceneMode.Single) {
                foreach (SceneData s in s_Loaded.ToArray()) Unload(s);
            }
            SceneData d = new SceneData();
            d.handle = ++s_NextHandle;
            d.buildIndex = op.registration.buildIndex;
            d.name = op.registration.name;
            d.isLoaded = true;
            s_Scenes[d.handle] = d;
            s_Loaded.Add(d);
            if (s_Active == null) s_Active = d;
            SceneData previous = World.s_LoadingTarget;
            World.s_LoadingTarget = d;
            List<MonoBehaviour> wakes = new List<MonoBehaviour>();
            World.s_DeferredWakes = wakes;
            try {
                op.registration.build();
            } catch (Exception e) {
                Debug.LogException(e);
            } finally {
                World.s_LoadingTarget = previous;
                World.s_DeferredWakes = null;
            }
            World.RunDeferredWakes(wakes);
        }

        static void Unload(SceneData d) {
            if (!d.isLoaded) return;
            foreach (GameObject go in new Scene(d.handle).GetRootGameObjects()) World.DestroyNow(go);
            d.isLoaded = false;
            s_Loaded.Remove(d);
            s_Scenes.Remove(d.handle);
            if (s_Active == d) s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : null;
        }

        internal static void Reset() {
            s_Scenes.Clear();
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Active = null;
        }
    }
}
