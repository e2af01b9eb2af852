// Stand-in for UnityEngine.Screen and UnityEngine.Resolution (the Unity engine is not available here).
// A 1920x1080 display; SetResolution and fullScreen only store what they are given.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        static int m_Width = 1920;
        static int m_Height = 1080;

        public static int width { get { return m_Width; } }
        public static int height { get { return m_Height; } }
        public static bool fullScreen { get; set; } = true;

        /// <summary>The display's own mode.</summary>
        public static Resolution currentResolution {
            get { return new Resolution { width = 1920, height = 1080 }; }
        }

        /// <summary>The modes the display offers, smallest first.</summary>
        public static Resolution[] resolutions {
            get {
                return new Resolution[] {
                    new Resolution { width = 1280, height = 720 },
                    new Resolution { width = 1600, height = 900 },
                    new Resolution { width = 1920, height = 1080 }
                };
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            m_Width = width;
            m_Height = height;
            fullScreen = fullscreen;
        }
    }
}
