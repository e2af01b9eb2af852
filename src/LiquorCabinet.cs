/*
 * Stores wine-bottle instances in a grid of slots inside a cabinet. Awake builds one
 * LiquorStorageSpace per grid cell, in local space, from start, spacing and count. AddWineBottle
 * spawns a bottle, parents it to the cabinet and moves it into the first empty slot, or destroys
 * it when every slot is taken. OnDrawGizmos draws the same grid in world space in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

public class LiquorCabinet : MonoBehaviour
{
    public Vector3 start;
    public Vector3 spacing;
    public Vector3Int count;
    public GameObject wineBottlePrefab;

    private List<LiquorStorageSpace> storageSpaces = new List<LiquorStorageSpace>();

    /// <summary>
    /// Slots are created with y outermost, then z, then x, so the lowest row fills first. Example:
    /// count (2,1,2) gives the slot order (0,0,0), (1,0,0), (0,0,1), (1,0,1) in grid steps.
    /// </summary>
    void Awake()
    {
        for (int y = 0; y < count.y; y++)
        {
            for (int z = 0; z < count.z; z++)
            {
                for (int x = 0; x < count.x; x++)
                {
                    Vector3 pos = start + new Vector3(x * spacing.x, y * spacing.y, z * spacing.z);
                    storageSpaces.Add(new LiquorStorageSpace(pos));
                }
            }
        }
    }

    public bool AddWineBottle()
    {
        bool added = false;
        GameObject wineBottle = Instantiate(wineBottlePrefab);
        for (int i = 0; i < storageSpaces.Count; i++)
        {
            wineBottle.transform.parent = transform;
            // AddBottle only claims a slot whose bottle is null. The loop stops at the first
            // success, so each call places at most one bottle.
            if (storageSpaces[i].AddBottle(wineBottle))
            {
                added = true;
                wineBottle.transform.localPosition = storageSpaces[i].position;
                break;
            }
        }

        // When the cabinet is full, the spawned bottle is removed and false tells the caller
        // nothing was stored.
        if (!added) Destroy(wineBottle);
        return added;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(transform.localToWorldMatrix.MultiplyPoint(start), Vector3.one * 0.1f);

        for (int x = 0; x < count.x; x++)
        {
            for (int y = 0; y < count.y; y++)
            {
                for (int z = 0; z < count.z; z++)
                {
                    Vector3 pos = start + new Vector3(x * spacing.x, y * spacing.y, z * spacing.z);
                    pos = transform.localToWorldMatrix.MultiplyPoint(pos);
                    Gizmos.DrawCube(pos, Vector3.one * 0.1f);
                }
            }
        }
    }
}

public class LiquorStorageSpace
{
    public Vector3 position;
    public GameObject bottle;

    public LiquorStorageSpace(Vector3 position)
    {
        this.position = position;
        this.bottle = null;
    }

    public bool AddBottle(GameObject bottle)
    {
        if (this.bottle == null)
        {
            this.bottle = bottle;
            return true;
        }
        return false;
    }
}
