// Stand-in for UnityEngine.Graphics (the Unity engine is not available here).
namespace UnityEngine
{
    public static class Graphics
    {
        // Nothing is drawn here, so a blit changes nothing.
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
