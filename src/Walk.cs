/*
 * An activity that walks a guest to an exit, then removes the guest from GuestManager and destroys
 * its object. Init requires the AI to be a Guest.
 */
using UnityEngine;

public class Walk : Activity
{
    Guest guest;
    Transform exit;

    public Walk(Transform exit)
    {
        this.exit = exit;
    }

    public override bool Init(AIBase aiBase)
    {
        guest = (Guest)aiBase;
        guest.agent.SetDestination(exit.position);
        return true;
    }

    public override ExecutionStatus Execute()
    {
        if(guest.agent.HasReachedDestination)
        {
            Singleton<GuestManager>.Instance.RemoveGuest(guest);
            GameObject.Destroy(guest.gameObject);
        }

        return ExecutionStatus.InProcess;
    }

    public override void Cancel()
    {
    }
}
