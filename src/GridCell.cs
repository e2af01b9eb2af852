using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One cell of a grid layer: what stands on it, its stats and paint, and the A* bookkeeping that
/// Pathfinding writes during a search (gCost, hCost, parent, HeapIndex).
/// </summary>
public class GridCell : IHeapItem<GridCell>
{
    public Vector3 worldPosition;
    public Vector2 gridPosition;

    public bool occupied;
    public bool walkable;
    public bool insideRestaurant;
    public bool isRoof;
    public bool hasRoof;
    public bool landOwned;
    public bool landBuyable;
    public bool stairPos;

    /// <summary>
    /// Added to every step onto this cell. Inside cells and paths are set to 0, so the open ground
    /// keeps this cost and is walked around when a path or the restaurant floor is near.
    /// </summary>
    public int movementCost;

    public int objectID;
    public int secondaryObjectID;
    public itemType type;

    /// <summary> Time.time when an agent last stood on the cell. </summary>
    public float agentOnCell;

    public GameObject floorObject;
    public FloorPaint paint;
    public CellStats stats = new CellStats();

    /// <summary>
    /// Neighbours cut off by a wall. A link is listed once per wall that blocks it, so removing one
    /// wall keeps the link blocked by another.
    /// </summary>
    public List<GridCell> neighboursToIgnore = new List<GridCell>();

    public int gCost;
    public int hCost;
    public GridCell parent;
    int heapIndex;

    public GridCell(bool occupied, Vector3 worldPosition, Vector2 gridPosition)
    {
        this.occupied = occupied;
        this.worldPosition = worldPosition;
        this.gridPosition = gridPosition;
        // The cost of one straight step (Pathfinding.GetDistance), so a step on open ground costs
        // double a step on a path.
        movementCost = 10;
    }

    public int fCost
    {
        get { return gCost + hCost; }
    }

    /// <summary>
    /// Raises the cell's dirt by amount; HygeneManager shows the dirt and lowers hygiene. Only cells
    /// inside the restaurant get dirty.
    /// </summary>
    public void AddDirt(float amount, DirtType type)
    {
        Singleton<HygeneManager>.Instance.SetDirtLevel(this, stats.Dirt + amount, type);
    }

    public int HeapIndex
    {
        get { return heapIndex; }
        set { heapIndex = value; }
    }

    /// <summary>
    /// Negated, so that on the heap the lowest fCost comes out first; on equal fCost the cell
    /// nearer the target (lower hCost) does.
    /// </summary>
    public int CompareTo(GridCell cellToCompare)
    {
        int compare = fCost.CompareTo(cellToCompare.fCost);
        if (compare == 0)
        {
            compare = hCost.CompareTo(cellToCompare.hCost);
        }
        return -compare;
    }
}
