/*
 * Records a placed object: its item, the grid cells it covers, its grid position, and its
 * transform.
 */
using UnityEngine;

public class ObjectInfo
{
    public Item objectItem;
    public GridCell[] cells;
    public Vector2Int gridPos;
    public GameObject obj;
    public Vector3 position;
    public Quaternion rotation;

    public ObjectInfo(Item objectItem, GridCell[] cells, GameObject obj, Vector2Int gridPos)
    {
        this.objectItem = objectItem;
        this.cells = cells;
        this.obj = obj;
        this.gridPos = gridPos;
        // Position and rotation are copied when the object is built and are not updated afterward.
        // obj must be non-null.
        this.position = obj.transform.position;
        this.rotation = obj.transform.rotation;
    }
}
