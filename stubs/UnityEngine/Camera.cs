// Stand-in for UnityEngine.Camera (the Unity engine is not available here).
// Projection is a plain perspective one from the camera's transform over the whole screen
// (Screen.width x Screen.height); rendering settings are only stored.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    [System.Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }

    public sealed class Camera : Behaviour
    {
        // Every camera made (in order); Camera.main skips the destroyed, disabled and inactive ones.
        static readonly List<Camera> allCameras = new List<Camera>();

        List<CommandBuffer> commandBuffers = new List<CommandBuffer>();

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public int cullingMask { get; set; } = -1;
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// The first enabled camera on an active GameObject tagged "MainCamera".
        /// </summary>
        public static Camera main {
            get {
                allCameras.RemoveAll(c => c == null);
                foreach (Camera c in allCameras) {
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                        return c;
                }
                return null;
            }
        }

        public Camera()
        {
            allCameras.Add(this);
        }

        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer)
        {
            commandBuffers.Add(buffer);
        }

        public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer) { }

        float Aspect {
            get { return (float)Screen.width / Screen.height; }
        }

        float TanHalfFov {
            get { return (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0); }
        }

        /// <summary>
        /// A ray from the near plane through the pixel (x, y); z is ignored.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float ndcX = 2f * pos.x / Screen.width - 1f;
            float ndcY = 2f * pos.y / Screen.height - 1f;
            float tan = TanHalfFov;
            // The camera looks along its local +z.
            Vector3 local = new Vector3(ndcX * tan * Aspect, ndcY * tan, 1f);
            Quaternion rotation = transform.rotation;
            Vector3 direction = rotation * local;
            Vector3 origin = transform.position + direction * nearClipPlane;
            return new Ray(origin, direction.normalized);
        }

        /// <summary>
        /// Pixel position of a world point; z is its distance in front of the camera in world units.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Quaternion rotation = transform.rotation;
            // Inverse of a unit rotation is its conjugate.
            Quaternion inverse = new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
            Vector3 local = inverse * (position - transform.position);
            float tan = TanHalfFov;
            float ndcX = local.x / (local.z * tan * Aspect);
            float ndcY = local.y / (local.z * tan);
            return new Vector3((ndcX + 1f) * 0.5f * Screen.width, (ndcY + 1f) * 0.5f * Screen.height, local.z);
        }
    }
}
