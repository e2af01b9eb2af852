/*
 * Plain record of one shelf slot: its position, whether it is taken, and the object placed on it.
 */
using UnityEngine;

public class ShelfSpace
{
    public bool occupied;
    public Vector3 position;
    public GameObject item;

    public ShelfSpace(Vector3 position, bool occupied = false)
    {
        this.position = position;
        this.occupied = occupied;
    }
}
