// Stand-in for UnityEngine.MonoBehaviour (the Unity engine is not available here).
// The engine's messages (Awake, Start, Update, ...) are found by name, any visibility, and called
// by the player loop in World.cs.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine {
    public class MonoBehaviour : Behaviour {
        internal bool m_Awoken;
        internal bool m_EnableCalled;
        internal bool m_Started;
        internal bool m_PendingStart;

        // Runs the routine at once up to its first yield; it goes on each frame after Update until it
        // ends, its GameObject is deactivated or it is destroyed.
        public Coroutine StartCoroutine(IEnumerator routine) {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName) {
            MethodInfo method = null;
            for (Type t = GetType(); t != null && method == null; t = t.BaseType) {
                method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType)) {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }
    }
}
