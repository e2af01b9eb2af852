/*
 * A repeatable research session at a seat. The staff member walks to the seat position, is placed
 * 0.1 units to its right and turned 90 degrees from its rotation, and sits. While seated it
 * advances ResearchWindow progress on every frame. After six seconds it stands up and finishes.
 */
using UnityEngine;

public class Reseaching : Interaction
{
    float t;
    Transform seatPosition;
    public Reseaching(Transform seatPosition)
    {
        preCarrieableItemType.Add(CarrieableItemType.None);
        postCarrieableItemType = CarrieableItemType.None;
        repeatable = true;
        this.seatPosition = seatPosition;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, seatPosition.transform.position, true, true) != null)
            return true;
        else
            return false;
    }

    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(seatPosition.position);
        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            staffMember.transform.position = seatPosition.position + seatPosition.right * 0.1f;
            staffMember.transform.rotation = seatPosition.rotation * Quaternion.Euler(0, 90, 0);
            staffMember.anim.SetBool("IsSitting", true);
            // Counts time with Time.deltaTime. ResearchWindow advances on every seated frame, not
            // only when the six seconds are over.
            t += Time.deltaTime;
            Singleton<ResearchWindow>.Instance.Researching();
            if (t >= 6)
            {
                staffMember.anim.SetBool("IsSitting", false);
                return ExecutionStatus.Finished;
            }
        }
        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {
    }
}
