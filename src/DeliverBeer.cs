/*
 * A staff interaction that walks a waiter carrying a full beer glass or wine glass to a guest's
 * plate position and hands the glass over. The constructor picks the required carried item from
 * the dish. IsValid rejects guests with no path. Initialisation grabs the carried glass and starts
 * the move. Execution reports InProcess on each call until the agent arrives.
 */
using UnityEngine;

public class DeliverBeer : Interaction
{
    Transform platePos;
    Eating guest;
    Transform beer;
    GetGlass getGlass;
    bool glassIsFilled;

    public DeliverBeer(Eating guest, Dish dish)
    {
        this.guest = guest;
        // Any dish other than Beer requires a full wine glass.
        if (dish == Dish.Beer)
        {
            preCarrieableItemType.Add(CarrieableItemType.Glass.Full);
            postCarrieableItemType = CarrieableItemType.None;
        }
        else
        {
            preCarrieableItemType.Add(CarrieableItemType.WineGlass.Full);
            postCarrieableItemType = CarrieableItemType.None;
        }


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
        // Takes the first child of the carrier's plate pivot, so the glass must already sit there
        // when Initialisation runs.
        beer = staffMember.plateCarrier.platePivot.GetChild(0);
        staffMember.agent.SetDestination(guest.seat.platePosition.position);
        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination == true)
        {
            beer.transform.position = guest.seat.platePosition.position;
            // The glass is moved and parented to the seat's plate position before the guest
            // receives it, and it is told its seat.
            beer.parent = guest.seat.platePosition;
            beer.rotation = Quaternion.identity;
            beer.GetComponent<Glass>().seat = guest.seat;
            // The Beer component inside the glass is passed as the consumable, with quality fixed
            // at 0.5.
            guest.ReceiveOrder(PlateState.Food, 0.5f, true, beer.GetComponentInChildren<Beer>());
            staffMember.plateCarrier.type = CarrieableItemType.None;
            staffMember.anim.SetBool("HasBeer",false);
            return ExecutionStatus.Finished;
        }


        return ExecutionStatus.InProcess;

    }

    protected override void Cancelation()
    {
    }
}
