/*
 * Tracks a toilet's fill level in selectedPoop and shows a mesh for its whole part. The level is
 * mirrored as hygiene changes on the grid cell under toiletTransform. AddPoop raises the level by
 * half a unit, and Clean removes one whole unit per 2.5 seconds of calls. When the toilet changes
 * cell, its hygiene effect moves with it.
 */
using System;
using UnityEngine;

public class Poop : MonoBehaviour
{
    private MeshFilter filter;

    public Mesh[] poopies;
    [Range(0, 4)] public float selectedPoop = 0;
    private GridCell cell;
    private float t;

    public Transform toiletTransform;
    private GridCell currentCell;

    private void Awake()
    {
        filter = GetComponent<MeshFilter>();
        // No mesh is shown until the level reaches 1.
        filter.mesh = null;
    }

    private void Start()
    {
    }

    private void Update()
    {
        // On a cell change, 0.2 hygiene per level unit is given back to the old cell and taken
        // from the new one.
        if (currentCell != null && currentCell != Grid.Instance.CellFromWorldPoint(toiletTransform.position))
        {
            float poop = 0.2f * selectedPoop;
            RemoveAllPoop(currentCell);
            ReAddPoop(poop, Grid.Instance.CellFromWorldPoint(toiletTransform.position));
        }

        currentCell = Grid.Instance.CellFromWorldPoint(toiletTransform.position);

        if (Mathf.Floor(selectedPoop) == 0)
        {
            filter.mesh = null;
            return;
        }

        // A level of 1.5 floors to 1 and shows poopies[0].
        filter.mesh = poopies[(int)Mathf.Floor(selectedPoop) - 1];
    }

    public void AddPoop()
    {
        // With four meshes, the level can still go from 3.5 to 4.0, which shows poopies[3].
        if (selectedPoop >= poopies.Length)
        {
            return;
        }

        GridCell cell = Grid.Instance.CellFromWorldPoint(toiletTransform.position);
        CellStats stats = new CellStats();
        stats.Hygene = -0.1f;
        Grid.Instance.ChangeCellStats(cell, stats, 2);
        selectedPoop += 0.5f;
    }

    public bool Clean()
    {
        t += Time.deltaTime;
        // Leftover time carries over between calls. For example, a level of 2.5 drops to 0.5 after
        // 5 seconds of calls, and true is returned.
        while (t > 2.5f)
        {
            t -= 2.5f;
            // remove a poop

            RemovePoop();
            if (Mathf.Floor(selectedPoop) == 0)
            {
                return true;
            }
        }

        return false;
    }

    public void RemovePoop()
    {
        if (Mathf.Floor(selectedPoop) <= 0)
        {
            return;
        }

        GridCell cell = Grid.Instance.CellFromWorldPoint(toiletTransform.position);
        CellStats stats = new CellStats();
        // Two AddPoop calls cost 0.2 hygiene and one removal restores 0.2, so the cell's balance
        // matches the level.
        stats.Hygene = 0.2f;
        Grid.Instance.ChangeCellStats(cell, stats, 2);
        selectedPoop -= 1;
    }

    public void RemoveAllPoop(GridCell cell)
    {
        CellStats stats = new CellStats();
        stats.Hygene = 0.2f * selectedPoop;
        Grid.Instance.ChangeCellStats(cell, stats, 2);
    }

    public void ReAddPoop(float amount, GridCell cell)
    {
        CellStats stats = new CellStats();
        stats.Hygene = -amount;
        Grid.Instance.ChangeCellStats(cell, stats, 2);
    }

    private void OnDestroy()
    {
        // Grid.Instance can already be gone during teardown, so the undo is skipped then.
        if (Grid.Instance != null)
        {
            RemoveAllPoop(Grid.Instance.CellFromWorldPoint(toiletTransform.position));
        }
    }
}
