/*
 * Highlights one of the floor images as the selected floor and moves the selection by delta.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloorSelector : MonoBehaviour
{
    public RawImage[] images;

    int index = 0;
    public Color selectedColor;
    public Color deselectedColor;

    public void ChangeFloor(int delta)
    {
        // Out-of-range steps are ignored, not clamped: from index 2, delta +1 leaves the selection
        // unchanged.
        if (index + delta > 2) return;
        if (index + delta < 0) return;

        index += delta;

        for (int i = 0; i < images.Length; i++)
        {
            if (i == index) 
            {
                images[i].color = selectedColor;
            }
            else
            {
                images[i].color = deselectedColor;
            }
        }
    }
}
