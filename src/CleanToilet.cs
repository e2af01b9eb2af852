/*
 * Cleans a toilet from its cleaning spot. It is valid only if that spot's grid cell is unoccupied,
 * inside the restaurant and reachable. On arrival the staff member is cast to Waiter, snapped onto
 * the spot facing the toilet, given the brush and started on the cleaning animation.
 * toilet.poop.Clean() is polled on each frame after arrival. When it returns true, the toilet is
 * refreshed and the brush and animation are turned off.
 */
using System.Collections.Generic;
using UnityEngine;

public class CleanToilet : Interaction
{
    Vector3 cellCenter;
    private List<Vector3> dirtPos = new List<Vector3>();
    GameObject dirt;
    Toilet toilet;
    float t;
    public CleanToilet(Toilet toilet)
    {
        preCarrieableItemType.Add(CarrieableItemType.None);

        this.toilet = toilet;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        GridCell cell = Singleton<Grid>.Instance.CellFromWorldPoint(toilet.cleanPostition);
        if (cell.occupied || !cell.insideRestaurant)
            return false;


        if (Pathfinding.FindPath(staffMember.transform.position, toilet.cleanPostition, true, true) != null)
            return true;
        else
            return false;
    }

    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(toilet.cleanPostition);
        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            // Relies on the staff member being a Waiter; any other StaffMember type makes this
            // cast throw InvalidCastException.
            Waiter waiter = (Waiter)staffMember;
            waiter.toiletBrush.SetActive(true);
            staffMember.anim.SetBool("IsToiletCleaning", true);
            staffMember.transform.position = toilet.cleanPostition;
            staffMember.transform.rotation = Quaternion.LookRotation(toilet.transform.position - staffMember.transform.position);

            // Called on every frame after arrival, so cleaning progress lives in the poop object
            // rather than in this interaction.
            if (toilet.poop.Clean())
            {
                toilet.Refresh();
                staffMember.anim.SetBool("IsToiletCleaning", false);
                waiter.toiletBrush.SetActive(false);
                return ExecutionStatus.Finished;
            }
        }
        return ExecutionStatus.InProcess;
    }

    /// <summary>
    /// Hides both the broom and the toilet brush and stops the animation, so nothing stays shown
    /// after an abort.
    /// </summary>
    protected override void Cancelation()
    {
        ((StaffMember)staffMember).broom.SetActive(false);
        staffMember.anim.SetBool("IsToiletCleaning", false);
        Waiter waiter = (Waiter)staffMember;
        waiter.toiletBrush.SetActive(false);
    }
}
