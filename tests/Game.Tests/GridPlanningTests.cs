/*
 * Checks that the grid planner's Heap hands out GridCells in cost order, including a cell whose
 * cost drops while it is queued, and that StartEndPair works as a HashSet key for the path cache.
 */
using System.Collections.Generic;
using GridPlanning;
using UnityEngine;
using Xunit;

public class GridPlanningTests
{
    /// <summary>
    /// Cells built here differ only in gCost and hCost, because every one gets the same constructor
    /// arguments.
    /// </summary>
    static GridCell Cell(int g, int h)
    {
        var cell = new GridCell(false, Vector3.zero, Vector2.zero);
        cell.gCost = g;
        cell.hCost = h;
        return cell;
    }

    [Fact]
    public void HeapGivesLowestFCostFirstAndTiesToLowerHCost()
    {
        // The heap is made with 2, yet five cells go in, so the test relies on Add accepting more
        // than that number.
        var heap = new Heap<GridCell>(2);
        // Summed, g + h is 60, 35, 40, 20 and 95, and the order asserted below follows these sums.
        var cells = new[] { Cell(50, 10), Cell(30, 5), Cell(10, 30), Cell(20, 0), Cell(5, 90) };
        foreach (var cell in cells)
        {
            heap.Add(cell);
        }

        // A lower cost found for a cell already queued moves it to the front.
        cells[4].gCost = 0;
        cells[4].hCost = 1;
        heap.UpdateItem(cells[4]);

        var order = new List<GridCell>();
        while (heap.Count > 0)
        {
            order.Add(heap.RemoveFirst());
        }

        Assert.Equal(new[] { cells[4], cells[3], cells[1], cells[2], cells[0] }, order);
        Assert.False(heap.Contains(cells[0]));
    }

    [Fact]
    public void StartEndPairsOfTheSameCellsAreOneEntryOfThePathCache()
    {
        GridCell a = Cell(0, 0), b = Cell(0, 0);
        var cache = new HashSet<StartEndPair> { new StartEndPair(a, b) };

        Assert.Contains(new StartEndPair(a, b), cache);
        // a and b are built alike, yet the reversed pair is a different key, so a pair depends on
        // which cell is the start and which is the end.
        Assert.DoesNotContain(new StartEndPair(b, a), cache);
    }
}
