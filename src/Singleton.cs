/*
 * Gives each MonoBehaviour subclass T a static Instance that is found lazily with FindObjectOfType
 * under a lock and then cached. Awake fills the cache early, and after the application quits,
 * Instance returns null.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static object m_Lock = new object();
    private static T m_Instance;
    private static bool m_ShuttingDown = false;
    public static T Instance {
        get {
            if (m_ShuttingDown) { //Application is closing
                return null;
            }
            lock (m_Lock) {
                if (m_Instance == null) {
                    m_Instance = (T)FindObjectOfType(typeof(T));
                }

                return m_Instance;
            }
        }
    }
    protected virtual void Awake() {
        if (m_Instance == null) {
            m_Instance = (T)FindObjectOfType(typeof(T));
        }
    }
    /// <summary>
    /// Refreshes the cache only when a value is already set.
    /// </summary>
    public void InitSingleton() {
        if (m_Instance != null) {
            m_Instance = (T)FindObjectOfType(typeof(T));
        }
    }
    private void OnApplicationQuit() {
        m_ShuttingDown = true;
    }
}
