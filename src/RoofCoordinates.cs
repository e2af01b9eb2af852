using UnityEngine;

/// <summary>
/// Two opposite corners of a roof rectangle.
/// </summary>
public struct RoofCoordinates
{
    public Vector3 Point1;
    public Vector3 Point2;

    public RoofCoordinates(Vector3 point1, Vector3 point2)
    {
        Point1 = point1;
        Point2 = point2;
    }
}
