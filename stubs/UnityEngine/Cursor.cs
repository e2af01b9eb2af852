// Stand-in for UnityEngine.Cursor (the Unity engine is not available here).
// There is no pointer to draw: SetCursor changes nothing, lockState is stored.
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto = 0
    }

    public enum CursorLockMode
    {
        None = 0,
        Confined = 2
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }
}
