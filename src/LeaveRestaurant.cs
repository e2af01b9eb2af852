/*
 * Activity that walks a guest to the restaurant exit and removes them on arrival. Init refuses
 * while the guest has an unfinished meal or has fallen. Otherwise it requests a path, runs the
 * leave bookkeeping on success, and flags the guest's UI when no path exists. Execute reports the
 * time spent once the guest is outside and destroys the guest at the exit.
 */
using RennoTo;
using DialogueEditor;
using UnityEngine;
public class LeaveRestaurant : Activity
{
    Guest guest;
    Transform exit;
    bool timeSubmited;

    public LeaveRestaurant()
    {
        exit = Restaurant.Instance.exit;
    }

    public override bool Init(AIBase aiBase)
    {
        guest = (Guest)aiBase;
        // Stamped before the early return, so a refused attempt still records the check time.
        guest.lastLeaveCheck = Time.time;

        if(guest.unfinishedMeal != null || guest.fallen)
        {
            return false;
        }

        bool result = guest.agent.SetDestination(exit.position, false);

        guest.SetEating(false);


        if (result)
        {
            StartLeave();
            guest.gameObject.GetComponent<GuestUI>().cannotFindPath = false;
        }
        else
        {
            guest.gameObject.GetComponent<GuestUI>().cannotFindPath = true;
        }

        // The guest is marked stuck unless they entered, a path was found, and they were never
        // stuck before; a stuck guest's time is not reported in Execute.
        if (guest.EnteredRestaurant && result && !guest.hasBeenStuck)
        {
        }
        else
        {
            guest.hasBeenStuck = true;
        }


        return result;
    }

    public override ExecutionStatus Execute()
    {
        if (!guest.agent.currentCell.insideRestaurant && !guest.hasBeenStuck && !timeSubmited && guest.EnteredRestaurant)
        {
            GuestSpawner.Instance.SetTimeSpendInRestaurant(guest.timeSpendInRestaurant);
            timeSubmited = true;
        }
        if (guest.agent.HasReachedDestination)
        {
            GuestManager.Instance.RemoveGuest(guest);
            GameObject.Destroy(guest.gameObject);
        }
        // Always InProcess: the activity ends by destroying the guest rather than by returning
        // Finished.
        return ExecutionStatus.InProcess;
    }

    private void StartLeave()
    {
        // Happiness, the review and bladder happiness are reported only for guests who entered.
        if (guest.EnteredRestaurant)
        {
            GuestManager.Instance.SubmitHappiness(guest.stats);

            HappinessManager.Instance.UploadReview(guest.stats);
            HappinessManager.Instance.bladderHappiness = guest.stats.Bladder.Value;
        }

        guest.interactable.CancelOrders();
        guest.state.IsSitting = false;

        guest.state.IsLeaving = true;
        guest.anim.SetBool("IsSitting", false);
    }

    public override void Cancel()
    {
    }
}
