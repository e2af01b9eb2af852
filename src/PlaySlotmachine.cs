/*
 * Interaction that brings a guest to a slot machine. It is valid only when a path to the machine
 * exists. It stands the guest up and walks them there, and on arrival it queues a
 * GamblingSlotMachine state and ends.
 */
using UnityEngine;

public class PlaySlotmachine : Interaction
{
	public PlaySlotmachine(SlotMachine slotMachine) {
		this.slotMachine = slotMachine;
		// The guest must hold nothing before the interaction and still holds nothing after it.
		preCarrieableItemType.Add(CarrieableItemType.None);
		postCarrieableItemType = CarrieableItemType.None;
	}

	bool spinned;
	bool goToSeat;

	float t;

	SlotMachine slotMachine;

	protected override bool IsValid(AIBase staffMember) {
		
		if(Pathfinding.FindPath(staffMember.transform.position, slotMachine.transform.position, true) == null) {
            return false;
		}

		return true;
	}

	protected override bool Initialisation() {
		staffMember.anim.SetBool("IsSitting", false);

		staffMember.agent.SetDestination(slotMachine.transform.position);

		// The actor is used as a Guest here.
		Guest guest = staffMember as Guest;
		guest.state.IsSitting = false;

		return true;
	}

	protected override ExecutionStatus Execution() {
		if(staffMember.agent.HasReachedDestination) {
			// The actual play happens in the queued follow-up state.
			staffMember.orderQueue.EnqueueFollowupActivity(new GamblingSlotMachine(slotMachine));

			return ExecutionStatus.Finished;
		}

		return ExecutionStatus.InProcess;
	}

	protected override void Cancelation() {
		;
	}

}
