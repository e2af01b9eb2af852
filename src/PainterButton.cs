/*
 * One button in a paint picker. Init fills its name, price and icon from a FloorPaint, and Select
 * passes that paint back to the owning PainterButtonParent.
 */
using UnityEngine.UI;
using UnityEngine;

public class PainterButton : MonoBehaviour
{
    public PainterButtonParent painterButtonParent;

    public FloorPaint floorPaint;

    public RawImage icon;

    public Text priceText;

    public Text paintName;

    public void Init(PainterButtonParent parent, FloorPaint paint)
    {
        this.paintName.text = paint.paintName;
        this.priceText.text = paint.price.ToString();
        this.icon.texture = paint.icon;
        this.painterButtonParent = parent;
        this.floorPaint = paint;
        base.transform.localScale = Vector3.one;
        if (parent.paintType == PaintType.Floor)
        {
            // Floor icons are enlarged 1.2× relative to their current scale, so each Init call on
            // the same button multiplies the size again.
            this.icon.transform.localScale *= 1.2f;
        }
    }

    public void Select()
    {
        this.painterButtonParent.SelectPaint(this.floorPaint);
    }
}
