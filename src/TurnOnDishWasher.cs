/*
 * Sends a staff member to start the dishwasher once it is full. The order is valid only when the
 * dishwasher is open, reachable and loaded to capacity, and BeginWashing runs on arrival.
 */
using UnityEngine;

public class TurnOnDishWasher : Interaction
{
    public DishWasher dishWasher;
    public TurnOnDishWasher(DishWasher dishWasher)
    {
        this.dishWasher = dishWasher;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        // Skip when the dishwasher is closed
        if (!dishWasher.isOpen) return false;

        // Skip when we cannot reach the dishwasher
        if (Pathfinding.FindPath(staffMember.transform.position, dishWasher.transform.position) == null) return false;

        // For example, with a capacity of 10, nine items keep the order invalid and ten make it
        // valid.
        if(dishWasher.numItemsInDishwasher < dishWasher.capacity)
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
