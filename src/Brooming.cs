/*
 * Sweeps the dirt off one grid cell as a staff interaction. The constructor snaps the dirt object
 * to its cell centre and works out up to four diagonal standing points that stay within that cell
 * and its neighbours. IsValid and Initialisation both pick the point nearest the staff member,
 * check a path to it and walk there. Execution then turns the staff member toward the cell and
 * poses the broom. Every 2.5 accumulated seconds it asks HygeneManager to remove dirt from the
 * cell, and it finishes once the cell's Dirt stat is zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class Brooming : Interaction
{

    Vector3 cellCenter;
    private List<Vector3> dirtPos = new List<Vector3>();
    GameObject dirt;
    float t;
    public Brooming(GameObject dirt)
    {
        // All later offsets are measured from the cell centre rather than the dirt object's exact
        // spot, so any dirt in the same cell yields the same standing points.
        cellCenter = Singleton<Grid>.Instance.CellFromWorldPoint(dirt.transform.position).worldPosition;
        dirtPos = GetBroomingPosition(cellCenter);
        // Sweeping can only start with empty hands.
        preCarrieableItemType.Add(CarrieableItemType.None);

        this.dirt = dirt;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        // Checks a path to the same nearest corner that Initialisation later walks to, measured
        // from the staff member's current position.
        Vector3 nearestPos = (GetCornerPoint(staffMember.transform.position));
        if (Pathfinding.FindPath(staffMember.transform.position, nearestPos, true, true) != null)
            return true;

        Debug.Log("Initialization failed");
        return false;
    }

    protected override bool Initialisation()
    {
        Vector3 point = (GetCornerPoint(staffMember.transform.position));
        staffMember.agent.SetDestination(point);
        ((StaffMember)staffMember).broom.SetActive(true);
        ((StaffMember)staffMember).broom.transform.localPosition = new Vector3(0.00589f, 0.00135f, -0.00487f);
        ((StaffMember)staffMember).broom.transform.localEulerAngles = new Vector3(-4.258f, -56.734f, 187.564f);
        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            staffMember.anim.SetBool("IsBrooming", true);
            // The yaw is the signed angle around the up axis from the forward-right diagonal to
            // the cell-to-staff direction, plus 180. The resulting facing therefore depends on
            // which corner the staff member stands at.
            float angle = Vector3.SignedAngle((Vector3.forward + Vector3.right).normalized, (staffMember.transform.position - cellCenter).normalized, Vector3.up);
            staffMember.agent.transform.eulerAngles = new Vector3(staffMember.transform.eulerAngles.x, angle + 180, staffMember.transform.eulerAngles.z);
            ((StaffMember)staffMember).broom.transform.localEulerAngles = new Vector3(-4.631f, -93.901f, 300);
            ((StaffMember)staffMember).broom.transform.localPosition = new Vector3(0.02027f, -0.0005f, 0.00043f);
            // Counts time on the restaurant's own deltaTime rather than Time.deltaTime, so
            // sweeping speed follows the restaurant clock.
            t += Singleton<Restaurant>.Instance.deltaTime;
            // Dirt is removed once per 2.5 seconds and the timer then restarts. For example, a
            // cell whose Dirt reaches zero after three removals takes about 7.5 seconds of
            // sweeping.
            if (t >= 2.5f)
            {
                GridCell cell = Singleton<Grid>.Instance.CellFromWorldPoint(cellCenter);
                Singleton<HygeneManager>.Instance.RemoveDirt(cell);
                t = 0;
                // While any dirt remains, the staff member keeps sweeping the same cell. At zero
                // the broom goes back to its carry pose and is hidden before finishing.
                if (cell.stats.Dirt == 0)
                {
                    staffMember.anim.SetBool("IsBrooming", false);
                    ((StaffMember)staffMember).broom.transform.localPosition = new Vector3(0.00589f, 0.00135f, -0.00487f);
                    ((StaffMember)staffMember).broom.transform.localEulerAngles = new Vector3(-4.258f, -56.734f, 187.564f);
                    ((StaffMember)staffMember).broom.SetActive(false);
                    return ExecutionStatus.Finished;
                }
            }
        }
        return ExecutionStatus.InProcess;
    }

    /// <summary>
    /// The four candidates lie 0.4 units off the centre along each diagonal. A candidate is dropped
    /// if any of the four cells sampled around it is neither this cell nor one of its neighbours. A
    /// candidate can land in droppedPoints several times, and the extra Remove calls simply find
    /// nothing. If every candidate is dropped, the centre itself is returned, so the list is never
    /// empty.
    /// </summary>
    private List<Vector3> GetBroomingPosition(Vector3 cellCenter)
    {
        GridCell myCell = Singleton<Grid>.Instance.CellFromWorldPoint(cellCenter);
        List<GridCell> cells = Singleton<Grid>.Instance.GetNeighbours(myCell, true);
        List<Vector3> points = new List<Vector3>();
        List<Vector3> droppedPoints = new List<Vector3>();
        points.Add(cellCenter + Vector3.forward * 0.4f + Vector3.right * 0.4f);
        points.Add(cellCenter - Vector3.forward * 0.4f + Vector3.right * 0.4f);
        points.Add(cellCenter + Vector3.forward * 0.4f - Vector3.right * 0.4f);
        points.Add(cellCenter - Vector3.forward * 0.4f - Vector3.right * 0.4f);
        // Counting the centre cell as allowed lets samples that fall back into it pass the check.
        cells.Add(myCell);
        for (int i = 0; i < points.Count; i++)
        {
            List<GridCell> posCells = GetCellsFromPoint(points[i]);
            for (int j = 0; j < posCells.Count; j++)
            {
                if (!cells.Contains(posCells[j]))
                {
                    droppedPoints.Add(points[i]);
                }
            }
        }
        for (int i = 0; i < droppedPoints.Count; i++)
        {
            points.Remove(droppedPoints[i]);
        }
        if (points.Count == 0)
        {
            points.Add(cellCenter);
        }
        return points;
    }

    /// <summary>
    /// Samples the cells 0.5 units away from the point along each of the four diagonals.
    /// </summary>
    private List<GridCell> GetCellsFromPoint(Vector3 point)
    {
        List<GridCell> cells = new List<GridCell>();
        cells.Add(Singleton<Grid>.Instance.CellFromWorldPoint(point + Vector3.forward * 0.5f + Vector3.right * 0.5f));
        cells.Add(Singleton<Grid>.Instance.CellFromWorldPoint(point - Vector3.forward * 0.5f + Vector3.right * 0.5f));
        cells.Add(Singleton<Grid>.Instance.CellFromWorldPoint(point + Vector3.forward * 0.5f - Vector3.right * 0.5f));
        cells.Add(Singleton<Grid>.Instance.CellFromWorldPoint(point - Vector3.forward * 0.5f - Vector3.right * 0.5f));
        return cells;
    }

    /// <summary>
    /// A linear scan for the closest standing point. It would return Vector3.zero for an empty
    /// list, but GetBroomingPosition returns at least one point.
    /// </summary>
    private Vector3 GetCornerPoint(Vector3 staffMemberPosition)
    {
        Vector3 nearestPos = Vector3.zero;
        float dist = float.MaxValue;
        for (int i = 0; i < dirtPos.Count; i++)
        {
            float distance = Vector3.Distance(staffMemberPosition, dirtPos[i]);
            if (distance < dist)
            {
                nearestPos = dirtPos[i];
                dist = distance;
            }
        }
        return nearestPos;
    }

    /// <summary>
    /// Hides the broom and stops the animation without restoring its carry pose; Initialisation
    /// sets that pose again on the next start.
    /// </summary>
    protected override void Cancelation()
    {
        ((StaffMember)staffMember).broom.SetActive(false);
        staffMember.anim.SetBool("IsBrooming", false);
    }
}
