// Stand-in for UnityEngine.Rendering: CommandBuffer, RenderTargetIdentifier, CameraEvent, ShadowCastingMode (the Unity engine is not available here).
// A command buffer keeps its name; its commands draw nothing.
namespace UnityEngine.Rendering
{
    public enum CameraEvent
    {
        BeforeImageEffects
    }

    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        ShadowsOnly = 3
    }

    public struct RenderTargetIdentifier
    {
        internal int nameID;

        public RenderTargetIdentifier(int nameID)
        {
            this.nameID = nameID;
        }

        public static implicit operator RenderTargetIdentifier(int nameID)
        {
            return new RenderTargetIdentifier(nameID);
        }
    }

    public class CommandBuffer
    {
        public string name { get; set; } = "";

        /// <summary>
        /// No command is recorded here, so Clear has nothing to remove; Unity's CommandBuffer keeps
        /// its commands until Clear.
        /// </summary>
        public void Clear() { }

        public void GetTemporaryRT(int nameID, int width, int height, int depthBuffer, FilterMode filter, RenderTextureFormat format, RenderTextureReadWrite readWrite) { }

        public void GetTemporaryRT(int nameID, int width, int height, int depthBuffer, FilterMode filter, RenderTextureFormat format, RenderTextureReadWrite readWrite, int antiAliasing) { }

        public void ReleaseTemporaryRT(int nameID) { }

        public void SetRenderTarget(RenderTargetIdentifier rt) { }

        public void ClearRenderTarget(bool clearDepth, bool clearColor, Color backgroundColor) { }

        public void DrawRenderer(Renderer renderer, Material material, int submeshIndex) { }

        public void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int submeshIndex, int shaderPass, MaterialPropertyBlock properties) { }

        public void Blit(RenderTargetIdentifier source, RenderTargetIdentifier dest, Material mat) { }
    }
}
