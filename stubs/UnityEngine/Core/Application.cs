// Stand-in for UnityEngine.Application (the Unity engine is not available here).
using System;
using System.IO;

namespace UnityEngine {
    public static class Application {
        // The environment variable UNITY_PERSISTENT_DATA_PATH, else ~/.local/share/RestaurantGame;
        // created when missing.
        public static string persistentDataPath {
            get {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "RestaurantGame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        // Asks the host to stop (EngineHost.QuitRequested); the host then calls EngineHost.Quit.
        public static void Quit() { EngineHost.QuitRequested = true; }

        // There is no browser: the address is printed.
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
    }
}
