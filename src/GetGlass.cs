/*
 * Sends a staff member to one specific glass and puts it in their hand. The constructor fixes the
 * hand state as empty before and the glass's type after, and Execution attaches the glass on
 * arrival.
 */
using UnityEngine;

public class GetGlass : Interaction
{
    public GameObject glass;

    public GetGlass(GameObject glass)
    {
        this.glass = glass;

        // Only an empty-handed staff member can take this order.
        preCarrieableItemType.Add(CarrieableItemType.None);

        // The after-state is read from the glass when the order is built, so it is the glass's
        // type at that moment.
        postCarrieableItemType = glass.GetComponent<Glass>().type;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        return Pathfinding.FindPath(staffMember.transform.position, glass.transform.position) != null;
    }

    protected override bool Initialisation()
    {
        return staffMember.agent.SetDestination(glass.transform.position);
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            staffMember.plateCarrier.type = glass.GetComponent<Glass>().type;

            // Parenting the glass to the carrier pivot makes it follow the hand, and the local
            // offset and rotation below are relative to that pivot.
            glass.transform.parent = staffMember.plateCarrier.platePivot;
            staffMember.plateCarrier.item = glass.GetComponent<Glass>();
            glass.transform.localPosition = new Vector3(-0.00261f, -0.00073f, 0.00081f);
            glass.transform.localRotation = Quaternion.Euler(8.46f, -12.336f, -61.5f);

            staffMember.anim.SetBool("HasBeer", true);
            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation(){}
}
