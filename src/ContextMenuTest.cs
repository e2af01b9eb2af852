/*
 * Moves its RectTransform to the mouse position each frame, then clamps its local position so the
 * rect stays inside the parent canvas rect.
 */
using UnityEngine;

public class ContextMenuTest : MonoBehaviour
{
    public Transform poep;
    public Camera cam;
    public RectTransform rect;
    public Canvas canvas;
    public RectTransform parentRectTransform;
    void Start()
    {
        rect = GetComponent<RectTransform>();
        parentRectTransform = canvas.gameObject.GetComponent<RectTransform>();
    }

    void Update()
    {
        rect.transform.position = Input.mousePosition;
        ClampToWindow();
    }

    void ClampToWindow()
    {
        Vector3 pos = rect.localPosition;

        // Subtracting the child's rect offsets from the parent's bounds gives the range of pivot
        // positions that keep every edge of the child inside the canvas.
        Vector3 minPosition = parentRectTransform.rect.min - rect.rect.min;
        Vector3 maxPosition = parentRectTransform.rect.max - rect.rect.max;

        pos.x = Mathf.Clamp(rect.localPosition.x, minPosition.x, maxPosition.x);
        pos.y = Mathf.Clamp(rect.localPosition.y, minPosition.y, maxPosition.y);

        rect.localPosition = pos;
    }
}
