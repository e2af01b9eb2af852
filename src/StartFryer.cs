/*
 * Sends a staff member carrying cut potato on a board to start a fryer basket on fries. Basket
 * offers this order, alongside StartChicken, whenever the basket is emptied.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class StartFryer : Interaction
{
    Basket fryer;
    public StartFryer(Basket fryer)
    {
        this.fryer = fryer;
        preCarrieableItemType.Add(CarrieableItemType.Ingredients.CutPatatoe);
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
            // The basket fries Dish.Fries, and FinishFries later offers EmptyFryer with that dish.
            fryer.StartFries(Dish.Fries);
            staffMember.plateCarrier.item.GetComponent<Board>().Clear();
            // The board is cleared and kept, so the carrier holds an empty cutting board for
            // ReturnCuttingBoard.
            staffMember.plateCarrier.type = CarrieableItemType.Other.CuttingBoard;
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }
    protected override void Cancelation()
    {

    }
}
