/*
 * Carries a dirty plate or dirty glass to an open, reachable dishwasher and loads it. On arrival
 * the item is set down at the dishwasher's plate pivot, and the dishwasher's AddPlate is called
 * for glasses as well as plates.
 */
using UnityEngine;

public class PutPlateInDishwasher : Interaction
{
    DishWasher dishWasher;

    public PutPlateInDishwasher(DishWasher dishWasher)
    {
        this.dishWasher = dishWasher;
        // Either a dirty plate or a dirty glass in hand qualifies.
        preCarrieableItemType.Add(CarrieableItemType.Plate.Dirty);
        preCarrieableItemType.Add(CarrieableItemType.Glass.Dirty);
        postCarrieableItemType = CarrieableItemType.None;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        // Skip when the dishwasher is closed
        if (!dishWasher.isOpen) return false;

        // Skip when we cannot reach the dishwasher
        if (Pathfinding.FindPath(staffMember.transform.position, dishWasher.transform.position) == null) return false;

        return true;
    }

    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(dishWasher.transform.position);

        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            staffMember.plateCarrier.PutPlateDown(dishWasher.platepivot);
            dishWasher.AddPlate();
            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {
    }
}
