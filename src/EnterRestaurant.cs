using UnityEngine;

public class EnterRestaurant : Interaction
{
    // This class defines a interaction between the guest and a seat.
    // The guest will find a path towards the seat and start the eating activity.
    // If the path is not available the guest will not be assigned to this table.

    public Guest guest;
    public Seat seat;

    public EnterRestaurant(Seat seat)
    {
        this.seat = seat;
    }

    /// <summary>
    /// Only checks that the chair can be reached by a non-staff path.
    /// </summary>
    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, seat.chair.position, true, false) == null)
            return false;
        return true;
    }

    float travelTime;
    bool publishedTravelTime;

    protected override bool Initialisation()
    {
        guest = (Guest)staffMember;
        if (guest.agent.SetDestination(seat.chair.position))
        {
            return true;
        }

        return false;
    }

    protected override ExecutionStatus Execution()
    {
        travelTime += Time.deltaTime;
        // The travel time is published once, when the guest first enters the restaurant.
        if (guest.agent.currentCell.insideRestaurant && !publishedTravelTime)
        {
            publishedTravelTime = true;
            Singleton<GuestSpawner>.Instance.travelTime = travelTime;
        }

        if (guest.agent.HasReachedDestination)
        {
            Singleton<GuestManager>.Instance.amountOfGuestInMonth++;

            Singleton<SeatManager>.Instance.ChangeSeatState(seat, SeatState.Occupied);

            guest.Sit(seat);
            Eating eating = new Eating(guest, guest.interactable, guest.state);
            // Eating is added as a follow-up, so it runs right after this activity is removed.
            guest.orderQueue.EnqueueFollowupActivity(eating);
            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }


    protected override void Cancelation()
    {
        // On cancel, the guest immediately tries to find another seat.
        guest.TryFindSeat();
    }
}
