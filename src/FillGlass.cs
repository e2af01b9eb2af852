/*
 * Fills a held empty glass at a tap. The staff member walks to the tap. On arrival the Beer
 * component under the first held child is reset, the carried type becomes a full glass, and
 * ResetSteak is called on the Pan passed in. Cancelling changes nothing.
 */
using UnityEngine;

public class FillGlass : Interaction
{
    Transform tap;
    Transform beer;
    Pan pan;
    public FillGlass(Transform tap, Pan pan)
    {
        this.tap = tap;
        this.pan = pan;
        preCarrieableItemType.Add(CarrieableItemType.Glass.Empty);

        postCarrieableItemType = CarrieableItemType.Glass.Full;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        // Checks the path from the tap to the staff member, the reverse direction of the other
        // interactions here.
        if (Pathfinding.FindPath(tap.position, staffMember.transform.position, true, true) == null)
        {
            return false;
        }
        return true;

    }

    protected override bool Initialisation()
    {
        // The held glass is taken as the pivot's first child when the order starts, so Execution
        // works on that object.
        beer = staffMember.plateCarrier.platePivot.GetChild(0);
        staffMember.agent.SetDestination(tap.position);
        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            beer.GetComponentInChildren<Beer>().ResetConsumeable();
            staffMember.plateCarrier.type = postCarrieableItemType;
            pan.ResetSteak();

            return ExecutionStatus.Finished;

        }
        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {
    }
}
