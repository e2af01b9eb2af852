/*
 * An order that walks a staff member carrying a whole ingredient to one side of a cutting board,
 * plays a cutting animation for just over two seconds, then hands them the board holding the cut
 * item. IsValid picks the standing spot and turns the board until that spot is reachable.
 * Execution drives the cut, and Cancelation puts the board, knife and animations back. When
 * cutting ends, the board submits an order to have itself returned.
 */
using UnityEngine;

public class CutFood : Interaction
{
    CuttingBoard board;
    Vector3 cuttingPosition;
    Quaternion cuttingRotation;
    /// <summary>
    /// Seconds spent cutting, built up from frame time after the staff member has arrived.
    /// </summary>
    float t;
    bool cutting;

    public CutFood(CuttingBoard board, CarrieableItemType pre, CarrieableItemType post)
    {
        this.board = board;
        preCarrieableItemType.Add(pre);
        postCarrieableItemType = post;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        int count = 0;
        Vector3[] path = null;

        // There are up to four tries, and each failed try turns the board a quarter turn, so each
        // side is tried once. The board keeps the orientation of the last try.
        while(count < 4 && path == null)
        {
            // The spot is 0.6 units along the board's negative right axis. The rotation makes the
            // staff member face the board's centre.
            cuttingPosition = board.transform.position - board.transform.right * 0.6f;
            cuttingRotation = Quaternion.LookRotation(board.transform.position - cuttingPosition, Vector3.up);

            path = Pathfinding.FindPath(staffMember.transform.position, cuttingPosition);

            if(path == null || PathIsInvalid(path))
            {
                //invalid path
                board.transform.eulerAngles += Vector3.up * 90;
                path = null;    
            }

            count++;
        }

        if(path == null)
        {
            Singleton<RennoTo.MessageBox>.Instance.ShowMessage("砧板太远", MessageType.Warning);
            return false;
        }

        if (PathIsInvalid(path))
        {
            return false;
        }


        return true;
    }

    bool PathIsInvalid(Vector3[] path)
    {
        GridCell destination = Singleton<Grid>.Instance.CellFromWorldPoint(cuttingPosition);
        GridCell boardCell = Singleton<Grid>.Instance.CellFromWorldPoint(board.transform.position);

        // A path counts only if the cutting spot's cell is inside the restaurant and the path ends
        // in that same grid cell.
        if(!destination.insideRestaurant ||  destination != Singleton<Grid>.Instance.CellFromWorldPoint(path[path.Length - 1]))
        {
            return true;
        }

        return false;
    }

    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(cuttingPosition);
        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            board.boardScript.SetActivePre(postCarrieableItemType);
            staffMember.plateCarrier.DestroyItem();
            staffMember.transform.rotation = cuttingRotation;
            staffMember.anim.SetBool("IsIdle", true);
            staffMember.anim.SetBool("IsCutting", true);
            staffMember.plateCarrier.knife.SetActive(true);
            board.knife.SetActive(false);
            cutting = true;

            if (cutting)
            {
                t += Time.deltaTime;
            }

            // The cut finishes once more than two seconds have passed; until then the order stays
            // in process.
            if (t > 2)
            {

                board.boardScript.SetActivePost(postCarrieableItemType);
                staffMember.plateCarrier.PickUpPlate(board.board);
                board.PickUpCuttingBoard();
                staffMember.plateCarrier.type = postCarrieableItemType;
                staffMember.anim.SetBool("IsIdle", false);
                staffMember.anim.SetBool("IsCutting", false);
                board.knife.SetActive(true);
                staffMember.plateCarrier.knife.SetActive(false);
                return ExecutionStatus.Finished;
            }

            return ExecutionStatus.InProcess;
        }



        return ExecutionStatus.InProcess;
    }

    /// <summary>
    /// Undoes the cutting setup and sends the board back to its station, so a cancelled cut leaves
    /// the board ready for new cut orders.
    /// </summary>
    protected override void Cancelation()
    {
        board.knife.SetActive(true);
        board.boardScript.Clear();
        board.ReturnCuttingBoard(board.boardScript.gameObject);
        staffMember.anim.SetBool("IsIdle", false);
        staffMember.anim.SetBool("IsCutting", false);
        staffMember.plateCarrier.knife.SetActive(false);
    }
}
