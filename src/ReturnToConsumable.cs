/*
 * Activity that walks a guest back to the chair of the seat captured at construction and sits them
 * there on arrival. It fails to start when the seat has no chair, and it marks the guest as stuck
 * when no destination can be set.
 */
using UnityEngine;

public class ReturnToConsumable : Activity
{
    public Guest guest;
	public Seat seat;
	private float travelTime;

	public ReturnToConsumable(Guest guest)
	{
		this.guest = guest;
		this.seat = guest.seat;
	}

	public override bool Init(AIBase aiBase)
	{
		if (seat.chair == null)
		{
			return false;
		}

		if(guest.agent.SetDestination(seat.chair.transform.position)) {
			aiBase.anim.SetBool("IsSitting", false);
			return true;

		}
		guest.hasBeenStuck = true;
		return false;
	}

	public override ExecutionStatus Execute()
	{
		if (guest.agent.HasReachedDestination)
		{
			guest.Sit(guest.seat);
			return ExecutionStatus.Finished;
		}

		return ExecutionStatus.InProcess;
	}

	public override void Cancel()
	{
		;
	}
}
