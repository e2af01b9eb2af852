/*
 * Moves this UI element around a circle of radius 46 at `speed` degrees per unscaled second,
 * clamped to ±32.5 on each axis so the path flattens into a rounded square, and turns it toward
 * its direction of travel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Arrow : MonoBehaviour
{
    public float angle;
    public float speed;
    public float rotSmoothSpeed;
    Vector2 lastPos;

    // Update is called once per frame
    void Update()
    {
        // Stores the position before moving so the per-frame step can give the heading.
        lastPos = ((RectTransform)transform).anchoredPosition;

        // Unscaled time keeps the arrow moving while the game's time scale is slowed or zero.
        angle += speed * Time.unscaledDeltaTime;
        if(angle > 360)
        {
            angle = 0;
        }
        ((RectTransform)transform).anchoredPosition = new Vector3(
            Mathf.Clamp(Mathf.Sin(angle / 180f * Mathf.PI) * 46f, -32.5f, 32.5f),
            Mathf.Clamp(Mathf.Cos(angle / 180f * Mathf.PI) * 46f, -32.5f, 32.5f),
            0);

        // Points from the new position back to the old one, so `-dir` is the direction of travel.
        Vector2 dir = lastPos - ((RectTransform)transform).anchoredPosition;

            transform.rotation = Quaternion.RotateTowards(transform.rotation,
            Quaternion.LookRotation(Vector3.forward, -new Vector3(dir.x, dir.y, 0)), rotSmoothSpeed * Time.deltaTime);
    }
}
