/*
 * Shows placement feedback while an item is being placed, moved or edited. It puts a marker over
 * each cell the object covers and footstep markers on the free cells from which the object can be
 * reached. When none of those cells is free, it puts a warning above the object. DrawFootsteps
 * drives this, resizing pooled marker lists through UpdateIndicatorCount and UpdateFootstepCount,
 * while GetFootstepCells picks the reachable cells by item kind. LateUpdate clears all markers
 * once the placement mode is none of Item, Edit or ItemMoving.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectPlacementUI : MonoBehaviour
{
    /// <summary>
    /// These are pooled markers: existing instances are reused, and each list is grown or shrunk to
    /// the number needed.
    /// </summary>
    public List<GameObject> footsteps = new List<GameObject>();
    public List<GameObject> cellIndicators = new List<GameObject>();
    public GameObject footStepPrefab;
    public GameObject cellPrefab;
    public GameObject warningPrefab;

    Grid grid;

    /// <summary>
    /// These specific items are compared by reference to select special footstep rules.
    /// </summary>
    public Item cuttingBoard;
    public Item toilet;
    public Item stairs;

    List<GameObject> warnings = new List<GameObject>();

    bool updated = false;
    private void Start()
    {
        grid = Singleton<Grid>.Instance;

    }
    public void DrawFootsteps(ObjectInfo info)
    {
        for(int i = 0; i < warnings.Count; i++)
        {
            Destroy(warnings[i]);
            warnings.Remove(warnings[i]);
        }

        // The indicator count is matched to the object's cell count, so index i maps one-to-one
        // onto info.cells[i].
        UpdateIndicatorCount(info.cells.Length);
        for (int i = 0; i < cellIndicators.Count; i ++)
        {

            
            cellIndicators[i].transform.position = info.cells[i].worldPosition + Vector3.up * 0.06f;
            

        }


        if (info.objectItem.hideReachabilityFootsteps)
        {
            return;
        }

        List<GridCell> footstepCells = GetFootstepCells(info);
        // Iterates backwards so that RemoveAt does not shift entries still waiting to be checked.
        for (int i = footstepCells.Count - 1; i >= 0; i--)
        {
            if (footstepCells[i].occupied)
            {
                footstepCells.RemoveAt(i);
            }
        }

        

        // When no free footstep cell remains, a warning is placed 2 units above the object.
        if (footstepCells.Count == 0)
        {
            GameObject warning = Instantiate(warningPrefab);
            warning.transform.position = info.obj.transform.position + Vector3.up * 2;
            warnings.Add(warning);
        }



        UpdateFootstepCount(footstepCells.Count);
        for (int i = 0; i < footstepCells.Count; i++)
        {
            footsteps[i].transform.position = footstepCells[i].worldPosition + Vector3.up * 0.1f;

            // Footsteps turn toward the cell under the mouse, falling back to the object's
            // position when the mouse is off the grid.
            GridCell subjectCell = grid.CellFromWorldPoint(grid.MouseWorldPosition);
            Vector3 lookatTarget = info.obj.transform.position;

            if (subjectCell != null)
            {
                lookatTarget = subjectCell.worldPosition;
            }
            // Forward points down so the marker lies flat, and its up vector points along the
            // ground toward the target.
            footsteps[i].transform.rotation = Quaternion.LookRotation(-Vector3.up, lookatTarget - footstepCells[i].worldPosition);
        }
        updated = true;



    }
    private void LateUpdate()
    {
        if (ObjectManager.placementMode != PlacementMode.Item && ObjectManager.placementMode != PlacementMode.Edit && ObjectManager.placementMode != PlacementMode.ItemMoving)
        {
            UpdateFootstepCount(0);
            UpdateIndicatorCount(0);

            for (int i = 0; i < warnings.Count; i++)
            {
                Destroy(warnings[i]);
                warnings.Remove(warnings[i]);
            }
        }
    }
    void UpdateFootstepCount(int count)
    {

        // Example: with 5 pooled and a count of 3, two passes destroy the front entry. With 1
        // pooled and a count of 3, two new prefabs are appended.
        while (footsteps.Count != count)
        {
            if (footsteps.Count > count)
            {
                Destroy(footsteps[0]);
                footsteps.RemoveAt(0);
            }

            if (footsteps.Count < count)
            {
                footsteps.Add(Instantiate(footStepPrefab));
            }
        }
    }

    void UpdateIndicatorCount(int count)
    {
        while (cellIndicators.Count != count)
        {
            if (cellIndicators.Count > count)
            {
                Destroy(cellIndicators[0]);
                cellIndicators.RemoveAt(0);
            }

            if (cellIndicators.Count < count)
            {
                cellIndicators.Add(Instantiate(cellPrefab));
            }
        }
    }

    public List<GridCell> GetFootstepCells(ObjectInfo info)
    {
        List<GridCell> footstepCells = new List<GridCell>();

        // Only the cutting board passes false as the GetNeighbours flag; every other item passes
        // true.
        bool allowedDiag = info.objectItem != cuttingBoard;

        for (int l = 0; l < info.cells.Length; l++)
        {
            List<GridCell> neighbours = grid.GetNeighbours(info.cells[l], allowedDiag);

            for (int i = 0; i < neighbours.Count; i++)
            {
                // Keeps each neighbour once and skips cells that belong to the object itself.
                if (neighbours[i] != null && !footstepCells.Contains(neighbours[i]) && !info.cells.Contains(neighbours[i]))
                {
                    footstepCells.Add(neighbours[i]);
                }
            }
        }

        // These items discard the generic ring of neighbours and use the rules below instead.
        if (info.objectItem == stairs || info.objectItem == toilet || info.objectItem.type == itemType.BarCounter || info.objectItem.type == itemType.Table)
        {
            footstepCells.Clear();
        }

        // A bar counter or table is reached from any free cell next to its connected run of
        // same-type pieces. The search therefore spreads from the first cell through occupied
        // neighbours of that type.
        if (info.objectItem.type == itemType.BarCounter || info.objectItem.type == itemType.Table )
        {
            GridCell cell = info.cells[0];

            List<GridCell> cellsToCheck = new List<GridCell>();
            HashSet<GridCell> checkedCells = new HashSet<GridCell>();
            List<GridCell> footsteps = new List<GridCell>();
            cellsToCheck.Add(cell);

            int counter = 0;
            // The counter caps the search at 501 expansions.
            while (cellsToCheck.Count > 0 && counter <= 500)
            {
                List<GridCell> neigbours = grid.GetNeighbours(cellsToCheck[0], true);

                for (int i = 0; i < neigbours.Count; i++)
                {
                    // Occupied neighbours of the same type join the queue. Free neighbours become
                    // footstep cells, each added once, so every cell returned here is unoccupied.
                    if (neigbours[i].occupied)
                    {
                        if ((neigbours[i].type == itemType.BarCounter || neigbours[i].type == itemType.Table) && !checkedCells.Contains(neigbours[i]) && neigbours[i].type == info.objectItem.type)
                        {
                            cellsToCheck.Add(neigbours[i]);
                        }
                    }
                    else if (!footsteps.Contains(neigbours[i]))
                    {
                        footsteps.Add(neigbours[i]);
                    }

                }
                // Marking the cell as checked stops later neighbours from queueing it again.
                checkedCells.Add(cellsToCheck[0]);
                cellsToCheck.Remove(cellsToCheck[0]);
                counter++;
                if (counter > 150)
                {
                    Debug.Log("DitWerktNogNiet");
                }
            }


            return footsteps;
        }

        // Stairs get a single footstep cell one unit against the object's right vector, measured
        // from the cell under the mouse, or from the object when the mouse is off the grid. The
        // toilet below follows the same rule.
        if (info.objectItem == stairs)
        {
            List<GridCell> cells = new List<GridCell>();

            Vector3 subjectCellPos = info.obj.transform.position;

            GridCell subjectCell = grid.CellFromWorldPoint(grid.MouseWorldPosition);
            if (subjectCell != null)
            {
                subjectCellPos = subjectCell.worldPosition;
            }

            GridCell sideCell = grid.CellFromWorldPoint(subjectCellPos - info.obj.transform.right);

            if (sideCell != null)
            {
                cells.Add(sideCell);
            }

            footstepCells = cells;
        }

        if (info.objectItem == toilet)
        {
            List<GridCell> cells = new List<GridCell>();

            Vector3 subjectCellPos = info.obj.transform.position;

            GridCell subjectCell = grid.CellFromWorldPoint(grid.MouseWorldPosition);
            if (subjectCell != null)
            {
                subjectCellPos = subjectCell.worldPosition;
            }

            GridCell sideCell = grid.CellFromWorldPoint(subjectCellPos - info.obj.transform.right);

            if (sideCell != null)
            {
                cells.Add(sideCell);
            }

            footstepCells = cells;
        }

        return footstepCells;
    }
}
