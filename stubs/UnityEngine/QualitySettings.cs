// Stand-in for UnityEngine.QualitySettings (the Unity engine is not available here).
// The settings are stored only.
namespace UnityEngine
{
    public enum ShadowQuality
    {
        Disable = 0,
        HardOnly = 1
    }

    public static class QualitySettings
    {
        static int level;

        public static int antiAliasing { get; set; }
        public static ShadowQuality shadows { get; set; } = ShadowQuality.HardOnly;
        public static int vSyncCount { get; set; } = 1;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }
    }
}
