using UnityEngine;

/// <summary>
/// The bar at the top of a window frame: pressing the left mouse button on it and dragging moves
/// the window. WindowManagerNew sets canvas, the canvas the window is drawn on.
/// </summary>
public class DragBar : MonoBehaviour
{
    public Canvas canvas;
    bool dragging;
    Vector3 lastMousePosition;

    /// <summary>
    /// Called every frame while the window shows. Returns true while this bar drags its window.
    /// </summary>
    public bool UpdateDragBar()
    {
        Vector3 mousePosition = ScreenToCanvas(Input.mousePosition);

        if (Input.GetMouseButtonDown(0) && IsOver(mousePosition))
        {
            dragging = true;
            lastMousePosition = mousePosition;
        }

        if (!Input.GetMouseButton(0))
        {
            dragging = false;
        }

        if (!dragging)
            return false;

        Transform window = GetComponentInParent<Window>().transform;
        window.position += mousePosition - lastMousePosition;
        lastMousePosition = mousePosition;
        return true;
    }

    bool IsOver(Vector3 point)
    {
        Vector3[] corners = new Vector3[4];
        ((RectTransform)transform).GetWorldCorners(corners);
        return point.x >= corners[0].x && point.x <= corners[2].x && point.y >= corners[0].y && point.y <= corners[2].y;
    }

    /// <summary>
    /// The canvas covers the screen, so a screen point maps to the same fraction of the canvas.
    /// </summary>
    Vector3 ScreenToCanvas(Vector3 screenPoint)
    {
        Vector3[] corners = new Vector3[4];
        ((RectTransform)canvas.transform).GetWorldCorners(corners);
        return new Vector3(
            Mathf.Lerp(corners[0].x, corners[2].x, screenPoint.x / Screen.width),
            Mathf.Lerp(corners[0].y, corners[2].y, screenPoint.y / Screen.height),
            corners[0].z);
    }
}
