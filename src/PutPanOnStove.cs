/*
 * Sends a staff member carrying a pan to set it on a stove's pivot. Stove offers this order at
 * start when the pivot is empty.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class PutPanOnStove : Interaction
{
    public Stove stove;
    public PutPanOnStove(Stove stove)
    {
        preCarrieableItemType.Add(CarrieableItemType.Other.Pan);
        postCarrieableItemType = CarrieableItemType.None;
        this.stove = stove;
    }
    protected override bool IsValid(AIBase staffMember)
    {
        return Pathfinding.FindPath(staffMember.transform.position, stove.transform.position) != null;
    }
    protected override bool Initialisation()
    {
        // Returns the agent's result, so a failed SetDestination fails initialisation.
        return staffMember.agent.SetDestination(stove.transform.position);
    }
    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            // The pan is told it is on the stove before the carrier puts it down at stove.pivot.
            staffMember.plateCarrier.item.GetComponent<Pan>().PutOnStove();
            staffMember.plateCarrier.PutPlateDown(stove.pivot);
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }
    protected override void Cancelation()
    {

    }
}
