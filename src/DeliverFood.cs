/*
 * A staff interaction that carries a plate of food to a guest's seat. IsValid needs a path to the
 * plate position, Initialisation sends the agent there, and Execution reports InProcess until
 * arrival, then serves the plate and finishes.
 */
using UnityEngine;

public class DeliverFood : Interaction
{
    Transform platePos;
    Eating guest;

    public DeliverFood(Eating guest, CarrieableItemType foodType)
    {
        this.guest = guest;
        // The required item is whatever food type the caller passes; delivery leaves the carrier
        // empty.
        preCarrieableItemType.Add(foodType);
        postCarrieableItemType = CarrieableItemType.None;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, guest.seat.platePosition.position) == null)
        {
            return false;
        }

        return true;
    }

    protected override bool Initialisation()
    {
        platePos = guest.seat.platePosition;
        staffMember.agent.SetDestination(guest.seat.platePosition.position);
        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination == true)
        {
            BringFood();
            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    void BringFood()
    {
        // The guest receives the carried plate's state, quality and Food component before the
        // plate is registered and set down.
        guest.ReceiveOrder(staffMember.plateCarrier.GetPlateState(), ((Plate)staffMember.plateCarrier.item).foodQuallity, false, ((Plate)staffMember.plateCarrier.item).food);

        // Registers the plate with the seat before PutPlateDown places it on the seat's plate
        // position.
        Singleton<SeatManager>.Instance.AddPlate(staffMember.plateCarrier.item.transform, guest.seat);
        staffMember.plateCarrier.PutPlateDown(guest.seat.platePosition);
    }

    protected override void Cancelation()
    {
    }
}
