using UnityEngine;

/// <summary>
/// One roof part from RoofBuilder: this object sits on one corner of the covered rectangle and
/// P2Transform on the opposite corner. The roof slab is stretched between the two.
/// </summary>
public class RoofGenerator : MonoBehaviour
{
    public Transform P2Transform;
    /// <summary>
    /// The slab, a unit-sized mesh object, child of this object.
    /// </summary>
    public Transform roof;
    public float thickness = 0.1f;

    /// <summary>
    /// RoofBuilder sets both corners right after creating this object, so the slab is built in
    /// Start, once they are in place.
    /// </summary>
    void Start()
    {
        Vector3 point1 = transform.position;
        Vector3 point2 = P2Transform.position;

        roof.position = (point1 + point2) / 2f + Vector3.up * thickness / 2f;
        roof.localScale = new Vector3(Mathf.Abs(point2.x - point1.x), thickness, Mathf.Abs(point2.z - point1.z));
    }
}
