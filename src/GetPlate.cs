/*
 * An order that sends a staff member with empty hands to pick up a plate, either straight from the
 * scene or from a PlateHolder. Each constructor sets only one of holder or plate, and every step
 * checks holder first. The item type the carrier ends up with is fixed from the plate's state when
 * the order is built.
 */
using UnityEngine;

public class GetPlate : Interaction
{
    public Plate plate;
    public PlateState state
    {
        get
        {
            // With a holder, the state is read live from whatever plate it holds now, and it is
            // None when the holder is empty.
            return holder != null ? holder.GetPlateState() : plate.plateState;
        }
        private set
        {
        }
    }
    public PlateHolder holder { get; private set; }

    public GetPlate (PlateHolder holder, Plate plate)
    {
        // Here the plate argument only sets the expected post type. It is not stored, so plate
        // stays null.
        this.holder = holder;
        preCarrieableItemType.Add(CarrieableItemType.None);
        postCarrieableItemType = plate.PlateStateToCarrieableItemType();
    }

    public GetPlate(Plate plate)
    {
        this.plate = plate;
        preCarrieableItemType.Add(CarrieableItemType.None);
        postCarrieableItemType = plate.PlateStateToCarrieableItemType();
    }

    protected override bool IsValid(AIBase staffMember)
    {
        if (holder != null)
        {
            // An emptied holder has nothing to hand over, so its left-over order is not taken.
            return holder.GetPlateState() != PlateState.None && Pathfinding.FindPath(staffMember.transform.position, holder.transform.position) != null;
        }

        return Pathfinding.FindPath(staffMember.transform.position, plate.transform.position) != null;
    }

    protected override bool Initialisation()
    {
        if (holder != null)
        {
            return staffMember.agent.SetDestination(holder.transform.position);
        }

        // The result of SetDestination decides whether the order starts.
        return staffMember.agent.SetDestination(plate.transform.position);
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            if (holder != null)
            {
                // PickupPlate can return null if the holder refuses or its pivot is empty; then
                // nothing is picked up and the order is not finished.
                Plate picked = holder.PickupPlate();
                if (picked == null)
                    return ExecutionStatus.Canceled;
                staffMember.plateCarrier.PickUpPlate(picked);
            }
            else
            {
                staffMember.plateCarrier.PickUpPlate(plate);
            }

            return ExecutionStatus.Finished;
        }

        else
        {
            return ExecutionStatus.InProcess;
        }
    }

    protected override void Cancelation()
    {

    }
}
