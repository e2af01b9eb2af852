/*
 * Walks a staff member to an exit and takes them out of play. On arrival they are taken off the
 * job, moved to the guest spawner and deactivated.
 */
using UnityEngine;

public class StaffLeave : Interaction
{
    Transform exit;
    public StaffLeave(Transform exit)
    {
        this.exit = exit;
    }

    /// <summary>
    /// Reachability is measured from the navigation agent's transform.
    /// </summary>
    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.agent.transform.position, exit.position) != null)
        {
            return true;
        }
        return false;
    }

    protected override bool Initialisation()
    {
        // The reachability test is repeated when the errand starts, and a failed test stops it
        // before any destination is set.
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
            // Just leave the scene, the staff member is not used anymore
            (staffMember as StaffMember).OnJob = false;       // skip the update function
            staffMember.transform.position = GuestSpawner.Instance.transform.position;
            staffMember.gameObject.SetActive(false);
            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {
       
    }
}
