/*
 * Links two grid cells as a stair pair. GetOtherCell returns the partner of either cell, and null
 * for any other cell.
 */
using UnityEngine;

public struct StairPair
{
    GridCell cell1;
    GridCell cell2;

    public StairPair(GridCell cell1, GridCell cell2)
    {
        this.cell1 = cell1;
        this.cell2 = cell2;
    }

    public GridCell GetOtherCell(GridCell originalCell)
    {
        if (originalCell == cell1) 
            return cell2;

        if (originalCell == cell2)
            return cell1;

        return null;
    }
}
