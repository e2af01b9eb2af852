/*
 * Sends a staff member carrying cut chicken on a board to start a fryer basket on nuggets. The
 * board is cleared and kept, so the carrier is left with an empty cutting board for
 * ReturnCuttingBoard.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class StartChicken : Interaction
{
    Basket fryer;
    public StartChicken(Basket fryer)
    {
        this.fryer = fryer;
        preCarrieableItemType.Add(CarrieableItemType.Ingredients.CutChicken);
        postCarrieableItemType = CarrieableItemType.Other.CuttingBoard;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, fryer.transform.position) == null)
        {
            return false;
        }
        return true;
    }
    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(fryer.transform.position);
        return true;
    }
    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            // StartFries only starts a basket that is empty and idle, and the board is cleared
            // either way.
            fryer.StartFries(Dish.Nuggets);
            staffMember.plateCarrier.item.GetComponent<Board>().Clear();
            staffMember.plateCarrier.type = CarrieableItemType.Other.CuttingBoard;
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }
    protected override void Cancelation()
    {

    }
}
