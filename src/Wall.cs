using UnityEngine;

/// <summary>
/// The paint on the two faces of one wall. WallPainter keeps these by wall position and changes
/// them in place, so it is a class.
/// </summary>
public class Wall
{
    public Texture insidePaint;
    public Texture outsidePaint;
    public Color outsideColor;
    public Color insideColor;
    public Quaternion wallRotation;

    public Wall(Texture insidePaint, Texture outsidePaint, Color outsideColor, Color insideColor, Quaternion wallRotation)
    {
        this.insidePaint = insidePaint;
        this.outsidePaint = outsidePaint;
        this.outsideColor = outsideColor;
        this.insideColor = insideColor;
        this.wallRotation = wallRotation;
    }
}
