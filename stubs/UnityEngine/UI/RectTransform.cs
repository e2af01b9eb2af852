// Stand-in for UnityEngine.RectTransform (the Unity engine is not available here).
namespace UnityEngine
{
    /// <summary>
    /// A Transform with a rectangle. The anchors and the pivot are always at the centre, so the
    /// anchored position is the local position's x and y, and the rectangle is sizeDelta centred
    /// on the pivot.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        private Vector2 size = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 local = localPosition;
                return new Vector2(local.x, local.y);
            }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>The rectangle in this transform's local space.</summary>
        public Rect rect
        {
            get { return new Rect(-size.x * 0.5f, -size.y * 0.5f, size.x, size.y); }
        }

        /// <summary>
        /// The rectangle's corners in world space: bottom left, top left, top right, bottom right.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            Matrix4x4 toWorld = localToWorldMatrix;
            fourCornersArray[0] = toWorld.MultiplyPoint(new Vector3(r.min.x, r.min.y, 0f));
            fourCornersArray[1] = toWorld.MultiplyPoint(new Vector3(r.min.x, r.max.y, 0f));
            fourCornersArray[2] = toWorld.MultiplyPoint(new Vector3(r.max.x, r.max.y, 0f));
            fourCornersArray[3] = toWorld.MultiplyPoint(new Vector3(r.max.x, r.min.y, 0f));
        }
    }
}
