/*
 * Callers go through FindPath, which can shut staff doors for the search and tries an
 * orthogonal-only search before a diagonal one. FindPathInternal runs the search on costs stored
 * in the GridCell objects themselves and records failures in pathCache until ResetCache clears it.
 * A target on a blocked cell is redirected through GetClosestOpenCell. That method gets candidate
 * cells around the furniture from GetSurroundingOpenCells and calls FindPath again for each.
 * FindPathLayerPlanner chains two searches through a staircase when start and target lie on
 * different layers.
 */
using UnityEngine;
using System.Collections.Generic;
using RennoTo;
using GridPlanning;

/// <summary>
/// A* on the grid cells, with stairs linking floors and a cache of start/target pairs that had no
/// path, kept apart by the diagonal flag and by whether the staff doors were shut.
/// </summary>
public class Pathfinding : MonoBehaviour
{

    Grid grid;
    /// <summary>
    /// Holds only searches that failed. The two flags are allowDiagonals and staffDoorsShut, so a
    /// failure with doors shut never blocks a later search with doors open.
    /// </summary>
    private HashSet<(StartEndPair, bool, bool)> pathCache = new HashSet<(StartEndPair, bool, bool)>();
    bool staffDoorsShut;
    public static Pathfinding instance;
    WallPlacer wallPlacer;

    public List<StairPositions> stairPositions = new List<StairPositions>();
    public List<Vector3> staffDoors = new List<Vector3>();
    /// <summary>
    /// A second instance destroys its own GameObject, and the first instance stays the static one.
    /// </summary>
    void Awake()
    {
        grid = GetComponent<Grid>();

        wallPlacer = GetComponent<WallPlacer>();

        
        if(instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

    }

    public static bool isInitialized()
    {
        return instance != null && instance.pathCache != null;
    }

    /// <summary>
    /// Falls back to any grid cell when an inside cell is not requested or the restaurant has none.
    /// </summary>
    public static Vector3 GetRandomDestination(bool insideRestaurant = true)
    {
        if (insideRestaurant)
        {
            var cell = instance.grid.GetRandomCellInRestaurant();
            if (cell != null)
            {
                return cell.worldPosition;
            }
        }
        return instance.grid.GetRandomCell().worldPosition;
    }

    public static void ResetCache()
    {
        instance.pathCache.Clear();
    }
    /// <summary>
    /// With staff false the staff doors are disabled only for the duration of the search and then
    /// re-enabled. The first attempt is always orthogonal; diagonals are tried only if that fails
    /// and they are allowed.
    /// </summary>
    public static Vector3[] FindPath(Vector3 startPosition, Vector3 targetPosition, bool allowDiagonals = true, bool staff = true)
    {
        if (!staff)
        {
            instance.SetStaffDoors(false);
        }
       
        var path = FindPathInternal(startPosition, targetPosition, false);
        if (path == null && allowDiagonals)
        {
            path = FindPathInternal(startPosition, targetPosition, true);
        }
        if (!staff)
        {
            instance.SetStaffDoors(true);
        }
        return path;
    }


    private void SetStaffDoors(bool enabled)
    {
        // Kept in step with the doors because it is part of the cache key.
        staffDoorsShut = !enabled;
        for (int i = 0; i < staffDoors.Count; i++)
        {
            wallPlacer.SetDoorEnabled(staffDoors[i], enabled);
        }
    }


    /// <summary>
    /// On one layer this is a single search. Across layers each staircase is tried in list order:
    /// one path from the start to the stair's start-side cell, and one from the stair's target-side
    /// cell to the target. The first staircase where both halves succeed returns their
    /// concatenation; otherwise null.
    /// </summary>
    private static Vector3[] FindPathLayerPlanner(Vector3 startPosition, Vector3 targetPosition, bool allowDiagonals)
    {
        int startlayer = instance.grid.PositionToLayer(startPosition);
        int targetlayer = instance.grid.PositionToLayer(targetPosition);



        List<Vector3> finalpath = new List<Vector3>();
        Vector3 stairPosition = Vector3.zero;

        if (startlayer != targetlayer)
        {
            StairPositions availibleStairCase = new StairPositions(Vector3.zero, Vector3.zero);
            for (int i = 0; i < instance.stairPositions.Count; i++)
            {
                //find the first stair on the target's layer and then see if we can reach it
                Vector3 startStairPosition = instance.stairPositions[i].GetStairPosition(startPosition);
                var path = FindPathInternal(startPosition, startStairPosition, allowDiagonals);
                if (path != null)
                {
                    availibleStairCase = instance.stairPositions[i];
                    finalpath.AddRange(path);
                    if (finalpath.Count > 0)
                    {
                        var altPath = FindPathInternal(availibleStairCase.GetStairPosition(targetPosition), targetPosition, allowDiagonals);
                        if (altPath != null)
                        {
                            finalpath.AddRange(altPath);
                            return finalpath.ToArray();
                        }
                        // The second half failed, so the first half is discarded before the next
                        // staircase is tried.
                        finalpath.Clear();
                    }
                }
            }
            return null;
        }
        else
        {
            return FindPathInternal(startPosition, targetPosition, allowDiagonals);
        }
    }
    private static Vector3[] FindPathInternal(Vector3 startPosition, Vector3 targetPosition, bool allowDiagonals)
    {
        GridCell startCell = instance.grid.CellFromWorldPoint(startPosition);
        GridCell targetCell = instance.grid.CellFromWorldPoint(targetPosition);
        var cachePath = (new StartEndPair(startCell, targetCell), allowDiagonals, instance.staffDoorsShut);
        if (instance.pathCache.Contains(cachePath))
        {
            return null;
        }
        // A blocked target is never cached here; the search is redirected to the nearest reachable
        // open cell instead.
        if (targetCell.occupied && !targetCell.walkable)
        {
            return GetClosestOpenCell(startPosition, targetPosition, allowDiagonals);
        }


        // The capacity equals the number of cells on one layer of the grid, gridSizeX × gridSizeY.
        Heap<GridCell> openSet = new Heap<GridCell>(instance.grid.gridSizeX * instance.grid.gridSizeY);
        HashSet<GridCell> closedSet = new HashSet<GridCell>();
        openSet.Add(startCell);

        while (openSet.Count > 0)
        {
            GridCell currentCell = openSet.RemoveFirst();
            closedSet.Add(currentCell);

            if (currentCell == targetCell)
            {
                return RetracePath(startCell, targetCell);
            }

            List<GridCell> neighbours = instance.grid.GetNeighbours(currentCell, allowDiagonals);
            // Reaching a stair cell links it to its partner with no added cost, so taking the
            // stairs costs nothing beyond reaching them.
            if (currentCell.stairPos) // trying to open the path to the other side of the stairs
            {
                if (CheckStairCellAvailability(currentCell))
                {
                    GridCell stairNeighbour = instance.grid.GetOtherStairCell(currentCell);
                    if (!closedSet.Contains(stairNeighbour))
                    {

                        int newCost = currentCell.gCost;

                        bool inOpenSet = openSet.Contains(stairNeighbour);

                        if (newCost < stairNeighbour.gCost || !inOpenSet)
                        {
                            stairNeighbour.gCost = newCost;
                            stairNeighbour.hCost = GetDistance(stairNeighbour, targetCell);
                            stairNeighbour.parent = currentCell;
                            if (!inOpenSet)
                            {
                                openSet.Add(stairNeighbour);
                            }
                            else
                            {
                                openSet.UpdateItem(stairNeighbour);
                            }
                        }
                    }
                }
            }

            //This is the area where the path gets decided. if a guest gets stuck somewhere there is a good chance it has to do with the below code.

            for (int i = 0; i < neighbours.Count; i++)
            {
                // A cell is skipped when already closed, or when it is occupied and not walkable.
                // Free cells and occupied-but-walkable cells are both expanded.
                if (closedSet.Contains(neighbours[i]) || neighbours[i].occupied && !neighbours[i].walkable)
                {
                    continue;
                }

                // Step cost is the grid distance plus the cell's own movementCost. An orthogonal
                // step into a cell with movementCost 5 adds 10 + 5 = 15.
                int newCost = currentCell.gCost + GetDistance(currentCell, neighbours[i]) + neighbours[i].movementCost;
                bool inOpenSet = openSet.Contains(neighbours[i]);

                // Costs persist on cells between searches, but any cell not yet in the open set
                // takes the !inOpenSet branch, so old values are always overwritten before use.
                if (newCost < neighbours[i].gCost || !inOpenSet)
                {
                    neighbours[i].gCost = newCost;
                    neighbours[i].hCost = GetDistance(neighbours[i], targetCell);
                    neighbours[i].parent = currentCell;
                     if (!inOpenSet)
                    {
                        openSet.Add(neighbours[i]);
                    }
                    else
                    {
                        openSet.UpdateItem(neighbours[i]);
                    }
                }
            }
        }
        //no path found, cache for all other requests using this path.
        instance.pathCache.Add(cachePath);
        return null;
    }

    /// <summary>
    /// Follows parent links back from the end, adds the start and reverses the list, giving a path
    /// from start to end with both ends included. If start equals end the path is one point.
    /// </summary>
    private static Vector3[] RetracePath(GridCell startCell, GridCell endCell)
    {
        List<Vector3> path = new List<Vector3>();
        GridCell currentCell = endCell;
        while (currentCell != startCell)
        {
            path.Add(currentCell.worldPosition);
            currentCell = currentCell.parent;
        }
        path.Add(startCell.worldPosition);
        path.Reverse();

        return path.ToArray();
    }

    static int GetDistance(GridCell a, GridCell b)
    {
        int distX = (int)Mathf.Abs(a.gridPosition.x - b.gridPosition.x);
        int distY = (int)Mathf.Abs(a.gridPosition.y - b.gridPosition.y);

        // Ten per straight step and fourteen per diagonal. For offsets (3,1): 10·3 + 4·1 = 34,
        // which is one diagonal (14) plus two straight steps (20).
        return 10 * Mathf.Max(distX, distY) + 4 * Mathf.Min(distX, distY);
    }

    /// <summary>
    /// Floods outward from the cell at position through occupied cells that belong together: the
    /// same objectID, table to table, counter to counter, or counter to stool. It collects every
    /// unoccupied neighbour it touches, so the result is the free ring around that furniture group,
    /// without the occupied cells.
    /// </summary>
    public List<GridCell> GetSurroundingOpenCells(Vector3 position, bool allowDiagonals)
    {
        GridCell startCell = instance.grid.CellFromWorldPoint(position);

        List<GridCell> openSet = new List<GridCell>();
        HashSet<GridCell> closedSet = new HashSet<GridCell>();
        List<GridCell> result = new List<GridCell>();

        openSet.Add(startCell);

        while (openSet.Count > 0)
        {
            List<GridCell> neighbours = instance.grid.GetNeighbours(openSet[0] , allowDiagonals);
            for (int i = 0; i < neighbours.Count; i++)
            {
                if (!neighbours[i].occupied)
                {
                    if (!result.Contains(neighbours[i]))
                    {
                        result.Add(neighbours[i]);
                    }
                    continue;
                }
                // The stool rule is one-way: a stool is entered from a counter cell, but a counter
                // is not entered from a stool unless the objectIDs match.
                if ((neighbours[i].objectID == openSet[0].objectID
                    || (neighbours[i].type == itemType.BarCounter && openSet[0].type == itemType.BarCounter)
                    || (neighbours[i].type == itemType.Table && openSet[0].type == itemType.Table)
                    || (neighbours[i].type == itemType.BarStool && openSet[0].type == itemType.BarCounter)
                    ) && !closedSet.Contains(neighbours[i]) && !openSet.Contains(neighbours[i]))
                {
                    openSet.Add(neighbours[i]);
                }

            }
            closedSet.Add(openSet[0]);
            openSet.Remove(openSet[0]);
        }
        return result;
    }
    /// <summary>
    /// Scores each free cell by 5 × squared distance to the target plus squared distance to the
    /// start, so nearness to the target dominates. A cell 1 from the target and 4 from the start
    /// scores 5 + 16 = 21. One 2 away and 1 away also scores 20 + 1 = 21, and the earlier one wins
    /// the tie because the comparison is strict. The best cell is tried, removed, and the next is
    /// tried until a path is found or none are left.
    /// </summary>
    private static Vector3[] GetClosestOpenCell(Vector3 startPosition, Vector3 targetPosition, bool allowDiagonals)
    {
        GridCell startCell = instance.grid.CellFromWorldPoint(targetPosition);

        List<GridCell> openSet = instance.GetSurroundingOpenCells(targetPosition, allowDiagonals);

        while (openSet.Count > 0)
        {
            float closest = float.MaxValue;
            // Any finite score beats float.MaxValue, so a candidate from the list replaces this
            // start value on the first pass.
            GridCell closestCell = startCell;
            for (int i = 0; i < openSet.Count; i++)
            {
                float this_distance = (targetPosition - openSet[i].worldPosition).sqrMagnitude * 5 + (startPosition - openSet[i].worldPosition).sqrMagnitude;
                if (this_distance < closest)
                {
                    closest = this_distance;
                    closestCell = openSet[i];
                }
            }
            if (closestCell != null)
            {
                openSet.Remove(closestCell);
                // The candidate cells are unoccupied, so the nested search cannot be redirected
                // here again. It leaves staff doors as they are, because staff keeps its default
                // of true.
                var result = FindPath(startPosition, closestCell.worldPosition, allowDiagonals);
                if (result != null)
                    return result;
            }
        }
        //impossible to find a open cell
        return null;
    }

    /// <summary>
    /// Shows the warning every time a stair cell with a blocked partner is expanded, which can
    /// happen several times in one search.
    /// </summary>
    private static bool CheckStairCellAvailability(GridCell staircell)
    {
        GridCell other = instance.grid.GetOtherStairCell(staircell);
        bool result = (!other.occupied || other.walkable) && StairCellNeighBourCheck(staircell) && StairCellNeighBourCheck(other);
        if (!result)
        {
            MessageBox.Instance.ShowMessage("Stairs are blocked", MessageType.Warning);
        }
        return result;
       
    }
    private static bool StairCellNeighBourCheck(GridCell stairCell)
    {
        //stairs can only be walked on when the other part is free or walkable AND the floor stair is also free. or if they are a stair cell.
        List<GridCell> neighbours = instance.grid.GetNeighbours(stairCell, false);
        // Only orthogonal neighbours are checked, and one Stair-type neighbour is enough.
        for (int i = 0; i < neighbours.Count; i++)
        {
            if (neighbours[i].type == itemType.Stair)
            {
                return true;
            }
        }
        return false;
    }
}
