/*
 * Sends a staff member holding an empty cutting board, as left by the frying, soup and pizza
 * tasks, to take it back to its CuttingBoard station.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class ReturnCuttingBoard : Interaction
{
    CuttingBoard board;
    public ReturnCuttingBoard(CuttingBoard board)
    {
        this.board = board;
        preCarrieableItemType.Add(CarrieableItemType.Other.CuttingBoard);
        postCarrieableItemType = CarrieableItemType.None;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, board.transform.position) == null)
        {
            return false;
        }
        return true;
    }
    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(board.transform.position);
        return true;
    }
    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            // The board object is handed back first. Then the carrier's type and item are cleared
            // and the carrying animation flag is turned off, so the staff member counts as
            // empty-handed for the next order.
            board.ReturnCuttingBoard(staffMember.plateCarrier.item.gameObject);
            staffMember.plateCarrier.type = CarrieableItemType.None;
            staffMember.plateCarrier.item = null;
            staffMember.anim.SetBool("HasFood", false);
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }
    protected override void Cancelation()
    {

    }
}
