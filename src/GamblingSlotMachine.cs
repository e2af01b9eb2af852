/*
 * Guest state for playing a slot machine. Initialisation seats the guest at a fixed offset from
 * the machine's seat transform and starts one spin. Execution counts each finished spin and starts
 * one more, so the state ends after two spins. Saving writes the machine position first, and
 * loading uses that position to find the same machine again.
 */
using UnityEngine;

public class GamblingSlotMachine : State
{
	/// <summary>
	/// Guards against a second first spin when the state is initialised again, for example after
	/// loading.
	/// </summary>
	bool spinned;
	int spins;

	float t;

	SlotMachine slotMachine;

	public GamblingSlotMachine(SlotMachine slotMachine) {
		this.slotMachine = slotMachine;
	}

	protected override bool InitializeState() {
		Guest guest = aiBase as Guest;
		guest.timerStarted = true;
		guest.gambled = true;
		
		// Places the guest 0.05 units behind and 0.45 units above the seat transform, turned -90
		// degrees about Y.
		aiBase.transform.position = slotMachine.seatTransform.position + slotMachine.seatTransform.forward * -0.05f + slotMachine.seatTransform.up * 0.45f;
		aiBase.transform.rotation = slotMachine.seatTransform.rotation * Quaternion.Euler(0, -90, 0);

		aiBase.anim.SetBool("IsSitting", true);
		aiBase.anim.SetBool("IsEating", false);

		guest.sittable = slotMachine;

		if (!spinned) {
			slotMachine.Spin();
			spinned = true;
		}

		return true;
	}

	protected override ExecutionStatus ExecuteState() {

        if (slotMachine.finished) {
			spins++;
			// The first finish gives spins = 1 and starts another spin; the second finish gives
			// spins = 2 and ends the state.
			if (spins < 2) {
				slotMachine.Spin();
			}
			else {
				return ExecutionStatus.Finished;
			}
        }

		return ExecutionStatus.InProcess;
    }

	protected override void CancelState() {
		;
	}

	protected override void SaveState(GameDataWriter writer)
	{
		writer.Write(slotMachine.transform.position);
		writer.Write(spins);
		writer.Write(spinned);
		slotMachine.Save(writer);
	}

	protected override void LoadState(GameDataReader reader)
	{
		// The position read here is the key into the restaurant's slot machine table, so the write
		// order in SaveState must match this read order.
		slotMachine = Restaurant.Instance.slotmachines[reader.ReadVector3()];
		spins = reader.ReadInt();
		spinned = reader.ReadBool();
		slotMachine.Load(reader);

		// Clears orders queued on the machine, since this guest already occupies it.
		slotMachine.gameObject.GetComponent<Interactable>().CancelAllOrders();
	}
}
