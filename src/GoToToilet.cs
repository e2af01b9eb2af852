/*
 * Sends a seated guest to a toilet. IsValid gates the order, and Initialisation stands the guest
 * up and starts the walk. Once the agent arrives, Execution queues a Pissing follow-up and
 * finishes.
 */
using UnityEngine;

public class GoToToilet : Interaction
{
    public Toilet toilet;
    bool reachedToilet = false;
    bool goToSeat = false;

    float t = 0;

    public GoToToilet(Toilet toilet)
    {
        this.toilet = toilet;

        // The guest must carry nothing before the order and still carries nothing after it.
        preCarrieableItemType.Add(CarrieableItemType.None);
        postCarrieableItemType = CarrieableItemType.None;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        // Rejects the order when the cell at the toilet's clean position is occupied or outside
        // the restaurant, or when no path to the toilet exists.
        GridCell gridCell = Singleton<Grid>.Instance.CellFromWorldPoint(toilet.cleanPostition);
        
        if (gridCell.occupied || !gridCell.insideRestaurant)
            return false;

        if (Pathfinding.FindPath(staffMember.transform.position, toilet.transform.position, true, false) == null)
            return false;

        return true;
    }

    protected override bool Initialisation()
    {
        staffMember.anim.SetBool("IsSitting", false);
        staffMember.agent.SetDestination(toilet.transform.position, false);
        ((Guest)staffMember).state.IsSitting = false;

        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            staffMember.orderQueue.EnqueueFollowupActivity(new Pissing(toilet));

            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {

    }
}
