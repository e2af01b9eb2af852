/*
 * Sends a staff member carrying cut tomato on a board to start soup in a pan. The walk is polled
 * until arrival, then the pan starts, and the carrier is left with an empty board for
 * ReturnCuttingBoard. Only a path to the pan is required.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class StartTomatoSoup : Interaction
{
    Pan pan;
    public StartTomatoSoup(Pan pan)
    {
        this.pan = pan;
        preCarrieableItemType.Add(CarrieableItemType.Ingredients.CutTomatoe);
        postCarrieableItemType = CarrieableItemType.Other.CuttingBoard;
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
            pan.StartSoup();
            // The board is kept but cleared, so the type becomes CuttingBoard.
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
