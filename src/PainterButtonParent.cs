/*
 * Builds a paint picker with one PainterButton per entry in paints. It sends the chosen paint to
 * the floor or wall painter according to paintType.
 */
using UnityEngine;

public class PainterButtonParent : MonoBehaviour
{
    public FloorPaint[] paints;

    public FloorPainter floorPainter;

    public WallPainter wallPainter;

    public PaintType paintType;

    public GameObject paintButtonPrefab;

    public void Start()
    {
        for (int i = 0; i < this.paints.Length; i++)
        {
            GameObject paintButton = Object.Instantiate(this.paintButtonPrefab);
            // worldPositionStays false keeps the prefab's local layout under this transform.
            paintButton.transform.SetParent(base.transform, false);
            paintButton.GetComponent<PainterButton>().Init(this, this.paints[i]);
        }
    }

    public void SelectPaint(FloorPaint paint)
    {
        // A paintType other than Floor or Wall leaves the selection unused.
        if (this.paintType == PaintType.Floor)
        {
            this.floorPainter.SelectTexture(paint);
        }
        if (this.paintType == PaintType.Wall)
        {
            this.wallPainter.PaintWall(paint);
        }
    }
}
