// Stand-in for UnityEngine.UI.CanvasScaler (the Unity engine is not available here). Nothing is scaled; it keeps the reference resolution.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }
}
