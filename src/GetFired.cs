/*
 * Walks a staff member to the exit and hands it to WaiterManager.DestroyWaiter on arrival.
 * Execution always returns InProcess, so the activity lasts until the waiter is removed.
 * AIBase.CancelActivity refuses to cancel it.
 */
using UnityEngine;

public class GetFired : Interaction
{
    Transform exit;
    public GetFired(Transform exit)
    {
        // Test passes only when the staff member carries nothing.
        preCarrieableItemType.Add(CarrieableItemType.None);
        this.exit = exit;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        // Uses the staff variant of pathfinding (last argument true).
        if(Pathfinding.FindPath(staffMember.agent.transform.position, exit.position, true, true) != null)
            return true;
        else
            return false;
    }

    protected override bool Initialisation()
    {
        if (Test(staffMember))
        {
            staffMember.agent.SetDestination(exit.position);
            return true;
        }
        return false;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            Singleton<WaiterManager>.Instance.DestroyWaiter((StaffMember)staffMember);
        }
        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {
    }

}
