// Stand-in for UnityEngine.Canvas (the Unity engine is not available here). Nothing is drawn; it only marks the root of a UI tree.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
    }
}
