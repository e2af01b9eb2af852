/*
 * Sends a staff member to an open, reachable dishwasher to start a wash cycle even when it is not
 * full. IsValid decides from the dishwasher's state and the open kitchen orders, Initialisation
 * sets the walk target, and Execution checks for arrival on each call until BeginWashing runs.
 */
using UnityEngine;

public class ForceDishwashingOn : Interaction
{
    public DishWasher dishWasher;
    public ForceDishwashingOn(DishWasher dishWasher)
    {
        this.dishWasher = dishWasher;
    }

    /// <summary>
    /// The empty branches let control fall through to true. The order is valid when the dishwasher
    /// holds plates and no empty-plate GetPlate order is open, or when it holds glasses and no
    /// GetGlass order is available for this staff member. Otherwise the final else returns false.
    /// </summary>
    protected override bool IsValid(AIBase staffMember)
    {
        // Skip when the dishwasher is closed
        if (!dishWasher.isOpen) return false;

        // Skip when we cannot reach the dishwasher
        if (Pathfinding.FindPath(staffMember.transform.position, dishWasher.transform.position) == null) return false;

        // Skip when no plates or glasses are available
        if (Singleton<KitchenManager>.Instance.GetPlate(PlateState.Empty,0) == null && dishWasher.GetContents().plates > 0) { }
        else
        if (Singleton<OrderManager>.Instance.RequestOrder(typeof(GetGlass), staffMember) == null && dishWasher.GetContents().glasses > 0) { }
        else
        {
            return false;
        }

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
            dishWasher.BeginWashing();

            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation(){}
}
