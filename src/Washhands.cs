/*
 * An interaction in which the guest walks to a point 0.51 units against the sink's right axis and
 * washes for 5 seconds facing the sink. It then resets the sink and cuts the agent's dirtyness to
 * two thirds. It is valid only while a path to that point exists, and cancelling clears the
 * washing animation.
 */
using UnityEngine;

public class Washhands : Interaction
{
    private float t;
    Sink sink;

    public Washhands(Sink sink)
    {
        this.sink = sink;
        // The guest carries nothing before and after washing.
        preCarrieableItemType.Add(CarrieableItemType.None);
        postCarrieableItemType = CarrieableItemType.None;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        // This is the same spot that Initialisation sends the agent to.
        if (Pathfinding.FindPath(staffMember.transform.position, sink.transform.position - sink.transform.right * .51f, true, false) == null)
        {
            return false;
        }
        return true;
    }

    protected override bool Initialisation()
    {
        staffMember.anim.SetBool("IsSitting", false);
        staffMember.agent.SetDestination(sink.transform.position - sink.transform.right * .51f, false);
        ((Guest)staffMember).state.IsSitting = false;
        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            staffMember.anim.SetBool("WashHands", true);

            t += Time.deltaTime;
            staffMember.transform.rotation = Quaternion.LookRotation(sink.transform.position - staffMember.transform.position, Vector3.up);
            
            // t accumulates only after arrival, so the 5 seconds count washing time alone.
            if (t < 5)
            {
                return ExecutionStatus.InProcess;
            }

            sink.ResetSink();

            staffMember.anim.SetBool("WashHands", false);
            // For example, a dirtyness of 0.9 becomes 0.6.
            staffMember.agent.dirtyness *= 2f / 3f;
            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {
        if (staffMember != null)
        {
            staffMember.anim.SetBool("WashHands", false);
        }
    }
}
