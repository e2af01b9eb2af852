/*
 * Picks up a glass left at a seat. With empty hands the staff member walks to the glass. On
 * arrival the seat is marked empty, the glass is handed to the plate carrier and the carried type
 * becomes a dirty glass. The glass is then set into the hand pose and the animator switches to its
 * drink-carrying state. Cancelling changes nothing, so the seat and glass stay as they were.
 */
using UnityEngine;

public class CleanGlass : Interaction
{

    GameObject glass;
    bool hasGlass;
    Seat seat;
    public CleanGlass(GameObject glass, Seat seat)
    {
        this.glass = glass;
        this.seat = seat;
        preCarrieableItemType.Add(CarrieableItemType.None);

        postCarrieableItemType = CarrieableItemType.Glass.Dirty;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, glass.transform.position, true, true) == null)
        {
            return false;
        }
        return true;
    }

    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(glass.transform.position);
        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            Singleton<SeatManager>.Instance.ChangeSeatState(seat, SeatState.Empty);
            staffMember.plateCarrier.PickUpPlate(glass.GetComponent<Glass>());
            staffMember.plateCarrier.type = postCarrieableItemType;

            // Set after PickUpPlate, which reparents the item, so this pose applies in the
            // carrier's holding space.
            glass.transform.localPosition = new Vector3(-0.00261f, -0.00073f, 0.00081f);
            glass.transform.localRotation = Quaternion.Euler(8.46f, -12.336f, -61.5f);

            //Start animation of obtaining an item
            staffMember.anim.SetBool("HasBeer", true);
            staffMember.anim.SetBool("HasFood", false);

            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {
    }
}
