// The stand-in's own entry for the console player and the tests (not Unity API): it plays the part of
// the Unity player, driving the one world of this process frame by frame.
//
// A frame (Frame(deltaTime)):
//   1. Time advances (deltaTime = the frame's seconds * Time.timeScale);
//   2. scene loads/unloads asked for before this frame complete, in order: a load runs the scene's
//      registered build code (objects' Awake/OnEnable run as their components are added), then the
//      operation's `completed` handlers run;
//   3. Start on every new enabled behaviour of an active object (before its first Update);
//   4. Update; 5. coroutines resume (yield return null, WaitForSeconds, nested enumerators, Coroutine);
//   6. LateUpdate; 7. OnGUI once per key pressed this frame, with Event.current that key-down event;
//   8. objects given to Destroy are destroyed (OnDisable, OnDestroy);
//   9. the one-frame input states (key/button Down and Up, mouse movement, scroll) end.
// Input set between two frames is what the next frame sees.
//
// For the scene build code: as when Unity loads a scene file, Awake/OnEnable of the objects a scene's
// registered build code creates run only after that code returns, so they see the fields it set and
// find every object of the scene. Elsewhere (outside a scene build), Awake runs as soon as a component
// is added to an active GameObject: build such objects inactive (go.SetActive(false), add components,
// set fields, go.SetActive(true)). Prefabs (objects that are only copied with Instantiate) are made with
// CreatePrefab: they are in no scene, never active, never found by FindObjectOfType, and their
// components get no messages; a prefab's children are made with CreatePrefab too and then
// SetParent(prefabRoot.transform) (or made with `new GameObject` and parented before components are
// added). Instantiate copies them as active world objects.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class EngineHost {
        // The seed Reset gives UnityEngine.Random.
        public const int DefaultSeed = 12345;

        // Set by Application.Quit; the host reads it and calls Quit().
        public static bool QuitRequested { get; internal set; }

        // A fresh world: every object is dropped (without messages), loaded scenes, pending scene
        // operations, coroutines, Time, Input and the cached (unsaved) PlayerPrefs are cleared and Random
        // is seeded with DefaultSeed. Scene registrations are kept.
        public static void Reset() {
            World.DestroyAll(false);
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Event.current = null;
            PlayerPrefs.ClearCache();
            Random.InitState(DefaultSeed);
            QuitRequested = false;
        }

        // Runs one frame (see the order above).
        public static void Frame(float deltaTime) {
            Time.Advance(deltaTime);
            SceneManager.ProcessPending();
            World.RunStarts();
            World.Broadcast("Update");
            Coroutines.Tick();
            World.Broadcast("LateUpdate");
            foreach (KeyCode key in Input.s_DownOrder.ToArray()) {
                Event e = new Event();
                e.isKey = true;
                e.keyCode = key;
                Event.current = e;
                World.Broadcast("OnGUI");
            }
            Event.current = null;
            World.ProcessDestroys();
            Input.EndFrame();
        }

        // Quitting, as the player does: OnApplicationQuit on the behaviours of active objects,
        // PlayerPrefs saved, then every object destroyed (OnDisable, OnDestroy).
        public static void Quit() {
            World.SendToAllActive("OnApplicationQuit");
            PlayerPrefs.Save();
            World.DestroyAll(true);
        }

        // A prefab root (see above): its components are added without Awake and it is in no scene.
        public static GameObject CreatePrefab(string name, params Type[] components) {
            bool previous = World.s_CreatingPrefab;
            World.s_CreatingPrefab = true;
            try {
                return new GameObject(name, components);
            } finally {
                World.s_CreatingPrefab = previous;
            }
        }

        // ---- input ----

        // Key held (true) or released (false); the change gives GetKeyDown / GetKeyUp for the next frame.
        public static void SetKey(KeyCode key, bool held) { Input.SetKey(key, held); }

        // Mouse button 0 (left), 1 (right), 2 (middle) ...; the same as KeyCode.Mouse0 + button.
        public static void SetMouseButton(int button, bool held) { Input.SetKey(KeyCode.Mouse0 + button, held); }

        // Screen pixels, origin bottom-left; the movement since the last frame gives "Mouse X"/"Mouse Y".
        public static void SetMousePosition(Vector3 position) { Input.SetMousePosition(position); }

        // Scroll wheel movement for the next frame ("Mouse ScrollWheel").
        public static void Scroll(float delta) { Input.Scroll(delta); }
    }
}
