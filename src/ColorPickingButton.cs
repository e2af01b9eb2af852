/*
 * Tints its own Image with its colour on start and hands that colour to the linked
 * ColorPickingWindow when SetColor is called.
 */
using UnityEngine.UI;
using UnityEngine;

public class ColorPickingButton : MonoBehaviour
{
    public ColorPickingWindow window;

    public Color color;

    private void Start()
    {
        base.GetComponent<Image>().color = this.color;
    }

    public void SetColor()
    {
        this.window.SetColor(this.color);
    }
}
