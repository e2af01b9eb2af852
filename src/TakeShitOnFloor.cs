/*
 * An order that sends a guest to a random free floor cell inside the restaurant, plays a squatting
 * animation for five seconds and leaves a poop object there.
 */
using UnityEngine;

public class TakeShitOnFloor : Interaction
{
    public Toilet toilet;
    bool reachedToilet;
    bool goToSeat;
    float t;
    bool init;
    GridCell cell;

    public TakeShitOnFloor(Toilet toilet)
    {
        this.toilet = toilet;
        preCarrieableItemType.Add(CarrieableItemType.None);
        postCarrieableItemType = CarrieableItemType.None;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        // Each validation draws a new random destination. It fails if that cell is occupied,
        // outside the restaurant or unreachable, so a later try may pick a different cell.
        cell = Singleton<Grid>.Instance.CellFromWorldPoint(Pathfinding.GetRandomDestination());
        if (cell.occupied || !cell.insideRestaurant)
        {
            return false;
        }

        if (Pathfinding.FindPath(staffMember.transform.position, cell.worldPosition) == null)
        {
            return false;
        }

        return true;
    }

    protected override bool Initialisation()
    {
        // The staff member must be a Guest, because the cast below ends its sitting state before
        // it walks off.
        staffMember.anim.SetBool("IsSitting", false);
        staffMember.agent.SetDestination(cell.worldPosition);
        ((Guest)staffMember).state.IsSitting = false;
        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            staffMember.anim.SetBool("ShitOnFloor", true);
            // The init flag makes the poop spawn only once, while the timer keeps counting on
            // later calls.
            if(!init)
            {
                GameObject.Instantiate(Singleton<ObjectSpawner>.Instance.floorPoop, staffMember.transform.position, Quaternion.identity);
                init = true;
            }
            t += Time.deltaTime;
            if(t > 5)
            {
                staffMember.anim.SetBool("ShitOnFloor", false);
                return ExecutionStatus.Finished;
            }
        }

        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {

    }
}
