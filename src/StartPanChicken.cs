/*
 * Sends a staff member carrying a chicken ingredient to put it into a pan and start it cooking.
 * Unlike the cutting-board tasks, the carried item is destroyed and the carrier ends with nothing.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class StartPanChicken : Interaction
{
    Pan pan;
    public StartPanChicken(Pan pan)
    {
        this.pan = pan;
        preCarrieableItemType.Add(CarrieableItemType.Ingredients.Chicken);
        postCarrieableItemType = CarrieableItemType.None;
    }
    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, pan.transform.position) == null)
        {
            return false;
        }
        return true;
    }
    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(pan.transform.position);
        return true;
    }
    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            pan.StartChicken();
            // The ingredient is used up, so there is nothing left to carry back.
            staffMember.plateCarrier.DestroyItem();
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }
    protected override void Cancelation()
    {

    }
}
