/*
 * Sends a staff member carrying a steak ingredient to start it in a pan. On arrival it calls the
 * pan's StartSteak and destroys the carried item, leaving the carrier empty-handed.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class StartSoup : Interaction
{
    Pan pan;
    public StartSoup(Pan pan)
    {
        this.pan = pan;
        preCarrieableItemType.Add(CarrieableItemType.Ingredients.Steak);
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
            pan.StartSteak();
            // The item is destroyed rather than a board being cleared, so no ReturnCuttingBoard
            // trip follows.
            staffMember.plateCarrier.DestroyItem();
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }
    protected override void Cancelation()
    {

    }
}
