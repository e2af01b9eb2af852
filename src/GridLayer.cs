/*
 * Builds and holds one height level of the build grid as a 2D array of GridCell objects, centred
 * on the world origin in x and z. At construction each cell is probed with a physics box to mark
 * occupancy and to collect cells already covered by objects. Lookups map world points and grid
 * indices to cells. The neighbour queries feed a flood fill in GetInsideBlocks, which finds
 * enclosed cells and turns them into restaurant floor through AddInsideCell. Save and Load walk
 * the cells in the same x-then-y order, so their field order must match exactly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GridLayer : ISaveable
{
    public Vector2Int gridSize { get; private set; }
    private float cellSize;
    public Vector2 gridWorldSize { get; private set; }
    public float height { get; private set; }

    private GridCell[,] grid;

    /// <summary>
    /// Cells counted as restaurant interior: those found under a collider at construction, plus
    /// each cell later added by AddInsideCell, each listed once.
    /// </summary>
    List<GridCell> insideRestaurant = new List<GridCell>();
    /// <summary>
    /// Cells that already have a floor block, checked by GetInsideBlocks so that a cell gets a
    /// floor only once.
    /// </summary>
    HashSet<GridCell> insideBlocks = new HashSet<GridCell>();

    /// <summary>
    /// Floor block for each cell, keyed by grid position. Dictionary.Add in AddInsideCell throws if
    /// the same position is added twice.
    /// </summary>
    Dictionary<Vector2, GameObject> floorObjects = new Dictionary<Vector2, GameObject>();
    private ObjectPlacer placer;
    public GridLayer(Vector2Int gridSize, Vector2 gridWorldSize, float height, float cellSize, ObjectPlacer placer)
    {
        this.placer = placer;
        this.gridSize = gridSize;
        this.gridWorldSize = gridWorldSize;
        this.cellSize = cellSize;
        this.height = height;

        grid = new GridCell[gridSize.x, gridSize.y];

        // With a world size of 20 by 20, the bottom-left corner is at (-10, height, -10).
        Vector3 worldBottomLeft = Vector3.up * (height) - Vector3.right * gridWorldSize.x / 2 - Vector3.forward * gridWorldSize.y / 2;
        float cellradius = cellSize * .5f;

        for (int x = 0; x < gridSize.x; x++)
        {
            for (int y = 0; y < gridSize.y; y++)
            {
                // With cellSize 1, cell (0,0) is centred half a cell in from that corner, at
                // (-9.5, height, -9.5) in the example above.
                Vector3 worldPoint = worldBottomLeft + Vector3.right * (x * cellSize + cellradius) + Vector3.forward * (y * cellSize + cellradius);

                // The box is half a cell across and reaches 3 units above and below the layer
                // height, so objects within that band are found.
                Collider[] colliders = Physics.OverlapBox(worldPoint, new Vector3(cellradius, 3, cellradius), Quaternion.identity, Grid.Instance.obstacleMask);

                if (colliders.Length > 0)
                {
                    // Any hit puts the cell in insideRestaurant, but the cell counts as occupied
                    // only if at least one hit object lacks the inRestaurant tag.
                    bool occupied = false;

                    for (int c = 0; c < colliders.Length; c++)
                    {
                        if (!colliders[c].transform.gameObject.CompareTag("inRestaurant"))
                        {
                            occupied = true;
                            break;
                        }
                    }


                    grid[x, y] = new GridCell(occupied, worldPoint, new Vector2(x, y));
                    // Only the first collider's id is kept. AddInsideCell later uses it to look up
                    // and remove a path object.
                    grid[x, y].objectID = colliders[0].GetInstanceID();
                    insideRestaurant.Add(grid[x, y]);
                }
                else
                {
                    grid[x, y] = new GridCell(false, worldPoint, new Vector2(x, y));
                }

                // Every cell starts with the first floor paint.
                grid[x, y].paint = Grid.Instance.painter.floorPaints[0];
            }
        }

    }

    public GridCell GetCell(Vector2Int gridPosition)
    {

        if (gridPosition.x > Mathf.Sqrt(grid.Length) - 1 || gridPosition.y > Mathf.Sqrt(grid.Length) - 1)
        {
            Debug.LogError("禁止进入： " + gridPosition.ToString());
        }

        return grid[gridPosition.x, gridPosition.y];
    }

    public GridCell GetCell(int x, int y)
    {
        return grid[x, y];
    }

    public GridCell CellFromWorldPoint(Vector3 worldPoint)
    {

        // Maps world x and z to a 0 to 1 fraction across the grid, and points outside return null.
        // For example, with a width of 20 and 40 cells, x = 0 gives 0.5 and index 20, while x = 10
        // gives exactly 1, whose index 40 is clamped to 39.
        float percentX = (worldPoint.x + gridWorldSize.x / 2f) / gridWorldSize.x;
        float percentY = (worldPoint.z + gridWorldSize.y / 2f) / gridWorldSize.y;

        if (percentX > 1 || percentY > 1 || percentX < 0 || percentY < 0)
        {
            return null;
        }

        int x = Mathf.Clamp((int)(gridSize.x * percentX), 0, gridSize.x - 1);
        int y = Mathf.Clamp((int)(gridSize.y * percentY), 0, gridSize.y - 1);

        return grid[x, y];
    }

    /// <summary>
    /// Returns the 4 or 8 surrounding cells inside the grid, leaving out any cell listed in
    /// neighboursToIgnore. GetInsideBlocks relies on that list to stop its flood fill.
    /// </summary>
    public List<GridCell> GetNeighbours(GridCell cell, bool includeDiagonals)
    {
        List<GridCell> neighbours = new List<GridCell>(8);

        for (int xOffset = -1; xOffset <= 1; xOffset++)
        {
            for (int yOffset = -1; yOffset <= 1; yOffset++)
            {
                if (xOffset == 0 && yOffset == 0)
                    continue;

                if (!includeDiagonals && xOffset != 0 && yOffset != 0)
                    continue;

                int checkX = (int)cell.gridPosition.x + xOffset;
                int checkY = (int)cell.gridPosition.y + yOffset;

                if (checkX >= 0 && checkX < gridSize.x && checkY >= 0 && checkY < gridSize.y)
                {
                    if (cell.neighboursToIgnore.Count == 0 || !cell.neighboursToIgnore.Contains(grid[checkX, checkY]))
                        neighbours.Add(grid[checkX, checkY]);
                }
            }
        }

        return neighbours;
    }

    /// <summary>
    /// Works like GetNeighbours but ignores neighboursToIgnore, so it returns every in-bounds
    /// neighbour.
    /// </summary>
    public List<GridCell> GetNeighboursSimple(GridCell cell, bool includeDiagonals)
    {
        List<GridCell> neighbours = new List<GridCell>(8);

        for (int xOffset = -1; xOffset <= 1; xOffset++)
        {
            for (int yOffset = -1; yOffset <= 1; yOffset++)
            {
                if (xOffset == 0 && yOffset == 0)
                    continue;

                if (!includeDiagonals && xOffset != 0 && yOffset != 0)
                    continue;

                int checkX = (int)cell.gridPosition.x + xOffset;
                int checkY = (int)cell.gridPosition.y + yOffset;

                if (checkX >= 0 && checkX < gridSize.x && checkY >= 0 && checkY < gridSize.y)
                {
                    neighbours.Add(grid[checkX, checkY]);
                }
            }
        }

        return neighbours;
    }


    /// <summary>
    /// Redraws until it picks an unoccupied cell, with no cap on the number of tries.
    /// </summary>
    public GridCell GetRandomCell()
    {
        var randomCell = grid[UnityEngine.Random.Range(0, gridSize.x), UnityEngine.Random.Range(0, gridSize.y)];

        while (randomCell.occupied)
        {
            randomCell = grid[UnityEngine.Random.Range(0, gridSize.x), UnityEngine.Random.Range(0, gridSize.y)];
        }

        return randomCell;
    }
    public GridCell GetRandomCellInsideRestaurant()
    {
        if (insideRestaurant.Count == 0)
            return null;

        GridCell randomCell = insideRestaurant[Random.Range(0, insideRestaurant.Count)];

        int i = 0;
        // Redraws while the picked cell is occupied and holds no RatTrap, for at most 41 redraws.
        // After that the last pick is returned even if it is occupied.
        while (randomCell.occupied && randomCell.type != itemType.RatTrap && i <= 40)
        {
            randomCell = insideRestaurant[Random.Range(0, insideRestaurant.Count)];
            i++;
        }

        return randomCell;
    }

    /// <summary>
    /// Returns the corner of the cell under worldPoint that lies nearest to the point, with y set
    /// to 0. Mathf.Sign gives 1 for zero, so a point exactly at the centre gets the +x, +z corner.
    /// </summary>
    public Vector3 GetCorner(Vector3 worldPoint)
    {
        var cell = CellFromWorldPoint(worldPoint);

        var cellPos = cell.gridPosition;

        Vector3 cellWorldPos = grid[(int)cellPos.x, (int)cellPos.y].worldPosition;

        float radius = cellSize * 0.5f;

        float xDif = worldPoint.x - cellWorldPos.x;
        float yDif = worldPoint.z - cellWorldPos.z;

        float xCorner = cellWorldPos.x + (radius * Mathf.Sign(xDif));
        float yCorner = cellWorldPos.z + (radius * Mathf.Sign(yDif));

        return new Vector3(xCorner, 0, yCorner);
    }
    /// <summary>
    /// Adds stats to cells within 5 cells, weighted by (25 - d²) / 25, where d² is the squared
    /// offset. For example, an offset of (3, 0) gives (25 - 9) / 25 = 0.64. Cells with d² of 25 or
    /// more, such as those exactly 5 cells away along an axis, get nothing.
    /// </summary>
    public void AddCellStats(GridCell cell, CellStats stats)
    {
        int radius = 5;
        int maxDist = radius * radius;
        for (int y = -radius; y <= radius; y++)
        {
            for (int x = -radius; x <= radius; x++)
            {
                int checkX = x + (int)cell.gridPosition.x;
                int checkY = y + (int)cell.gridPosition.y;

                if (checkX <= gridSize.x - 1 && checkY <= gridSize.y - 1 && checkX >= 0 && checkY >= 0)
                {
                    float distance = x * x + y * y;
                    if (distance < radius * radius)
                        grid[checkX, checkY].stats.Add(stats, (maxDist - distance) / maxDist);
                }
            }
        }
    }
    /// <summary>
    /// Uses the same falloff as AddCellStats with a radius chosen by the caller. With radius 1 only
    /// the centre cell qualifies, at weight 1, and radius 0 changes nothing.
    /// </summary>
    public void ChangeCellStats(GridCell cell, CellStats stats, int radius)
    {
        int maxDist = radius * radius;
        for (int y = -radius; y <= radius; y++)
        {
            for (int x = -radius; x <= radius; x++)
            {
                int checkX = x + (int)cell.gridPosition.x;
                int checkY = y + (int)cell.gridPosition.y;

                if (checkX <= gridSize.x - 1 && checkY <= gridSize.y - 1 && checkX >= 0 && checkY >= 0)
                {
                    float distance = x * x + y * y;
                    if (distance < radius * radius)
                        grid[checkX, checkY].stats.Add(stats, (maxDist - distance) / maxDist);
                }
            }
        }
    }

    /// <summary>
    /// Flood-fills in 4 directions from cell (0,0), crossing only the links that GetNeighbours
    /// allows. Every cell the fill cannot reach is treated as enclosed and becomes restaurant
    /// floor. Cell (0,0) is always treated as outside, and occupied cells do not block the fill.
    /// </summary>
    public void GetInsideBlocks()
    {
        Queue<GridCell> toVisit = new Queue<GridCell>();
        HashSet<GridCell> discoveredCells = new HashSet<GridCell>();
        HashSet<GridCell> visitedCells = new HashSet<GridCell>();
        GridCell startcell = grid[0, 0];
        toVisit.Enqueue(startcell);
        discoveredCells.Add(startcell);

        while (toVisit.Count > 0)
        {
            GridCell currentCell = toVisit.Dequeue();

            List<GridCell> neighbours = GetNeighbours(currentCell, false);

            for (int n = 0; n < neighbours.Count; n++)
            {
                if (!visitedCells.Contains(neighbours[n]))
                {
                    // HashSet.Add returns false for a cell that was already discovered, so each
                    // cell enters the queue once.
                    if (discoveredCells.Add(neighbours[n]))
                        toVisit.Enqueue(neighbours[n]);
                }
            }

            visitedCells.Add(currentCell);
        }

        // Cells that already have a floor block are skipped, so a repeat run only adds newly
        // enclosed cells.
        for (int x = 0; x < gridSize.x; x++)
        {
            for (int y = 0; y < gridSize.y; y++)
            {
                if (!visitedCells.Contains(grid[x, y]) && !insideBlocks.Contains(grid[x, y]))
                {
                    AddInsideCell(x, y);
                }
            }
        }
    }
    private void AddInsideCell(int xPos, int yPos)
    {
        int prefabIndex = 0;

        // The floor prefab cycles by row; with two prefabs, even rows get the first and odd rows
        // the second.
        prefabIndex = yPos % Grid.Instance.insideBlockPrefab.Length;

        GameObject floorObject = GameObject.Instantiate(Grid.Instance.insideBlockPrefab[prefabIndex], grid[xPos, yPos].worldPosition, Quaternion.identity);

        grid[xPos, yPos].insideRestaurant = true;
        grid[xPos, yPos].floorObject = floorObject;
        insideBlocks.Add(grid[xPos, yPos]);
        // A cell found under a collider when the layer was built is listed already.
        if (!insideRestaurant.Contains(grid[xPos, yPos]))
            insideRestaurant.Add(grid[xPos, yPos]);

        // Interior cells cost nothing to move through and count as owned land.
        grid[xPos, yPos].movementCost = 0;
        grid[xPos, yPos].landOwned = true;
        floorObjects.Add(grid[xPos, yPos].gridPosition, floorObject);


        // A path object on a cell that becomes interior is removed through the placer, using the
        // id stored when the layer was built.
        if (grid[xPos, yPos].type == itemType.Path)
        {
            ObjectInfo i = ObjectManager.Instance.GetObject(grid[xPos, yPos].objectID);
            placer.RemoveItem(i.obj, true, true);
        }
    }
    public int InsideRestaurantCount()
    {
        return insideRestaurant.Count;
    }
    /// <summary>
    /// Throws if there is no floor block at that position.
    /// </summary>
    public void HideFloorObject(Vector2 position, bool value)
    {
        floorObjects[position].GetComponent<Renderer>().enabled = value;
    }
    public void SetVisable(bool value)
    {
        foreach (var item in floorObjects)
        {
            item.Value.SetActive(value);
        }
    }
    /// <summary>
    /// Writes each cell with x outer and y inner: landOwned, dirt, the interior flag, and the paint
    /// name only for interior cells. Load must read in this same order.
    /// </summary>
    public void Save(GameDataWriter writer)
    {
        for (int x = 0; x < gridSize.x; x++)
        {
            for (int y = 0; y < gridSize.y; y++)
            {
                writer.Write(grid[x, y].landOwned);
                writer.Write(grid[x, y].stats.Dirt);
                bool insideRestaurant = grid[x, y].insideRestaurant;
                writer.Write(insideRestaurant);

                if (insideRestaurant)
                {
                    writer.Write(grid[x, y].paint.name);
                }
            }
        }
    }
    public void Load(GameDataReader reader)
    {
        for (int x = 0; x < gridSize.x; x++)
        {
            for (int y = 0; y < gridSize.y; y++)
            {
                grid[x, y].landOwned = reader.ReadBool();
                grid[x, y].stats.Dirt = reader.ReadFloat();

                // Interior cells are rebuilt through AddInsideCell before their paint is applied;
                // in the stream the paint name follows the flag.
                if (reader.ReadBool())
                {
                    AddInsideCell(x, y);
                    Grid.Instance.painter.SetTexture(grid[x, y], reader.ReadString());
                }
            }
        }
        // Fences are refreshed once, after every cell has been loaded.
        Grid.Instance.UpdateFences();
    }

}
