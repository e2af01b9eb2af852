/*
 * Clears the dirty plates from a seat. It needs empty hands and walks to the seat's plate
 * position. Once there, and only while the carrier holds no plate, it takes every child of that
 * position as a dirty plate and reports each one to SeatManager. The carried type afterwards is a
 * dirty plate. The parameterless constructor leaves dirtySeat and the item types unset.
 */
using UnityEngine;

public class CleanSeat : Interaction
{

    Seat dirtySeat;
    Transform platePos;
    public CleanSeat() { }
    public CleanSeat(Seat dirtySeat)
    {
        this.dirtySeat = dirtySeat;
        preCarrieableItemType.Add(CarrieableItemType.None);
        postCarrieableItemType = CarrieableItemType.Plate.Dirty;
        // A null seat is only logged, and the object is still constructed.
        if(dirtySeat == null)
        {
            Debug.LogError("Dirty seat connot be null");
        }
    }

    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, dirtySeat.platePosition.position, true, true) == null)
        {
            return false;
        }

        return true;
    }
    protected override bool Initialisation()
    {
        platePos = dirtySeat.platePosition;
        // Unlike most interactions here, this start fails when the agent rejects the destination.
        return staffMember.agent.SetDestination(platePos.position);
    }

    protected override ExecutionStatus Execution()
    {
        // Waits both for arrival and for the carrier to hold no plate before clearing.
        if (staffMember.agent.HasReachedDestination && staffMember.plateCarrier.GetPlateState() == PlateState.None)
        {
            CleanTable();
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {
    }

    void CleanTable()
    {
        for(int i = platePos.childCount - 1; i >= 0; i--)
        {
            Transform dirty = platePos.GetChild(i);

            // Pickup reparents the child; going backwards keeps the index of the remaining children.
            staffMember.plateCarrier.PickUpPlate(dirty.GetComponent<Plate>(), PlateState.Dirty);
            Singleton<SeatManager>.Instance.CleanSeat(dirtySeat, dirty);           
        }
    }
}
