/*
 * Default wandering: the staff member walks to random reachable points. After more than a second
 * of walking inside the restaurant, speedMultiplier ramps down to a stop, and after about 2
 * seconds of pausing a new point is chosen. While carrying an item it never pauses and only picks
 * new points on arrival. It never finishes, because every path returns InProcess.
 */
using UnityEngine;

public class Idle : Interaction
{
    float t;
    float timeWalking;

    protected override bool Initialisation()
    {
        staffMember.anim.SetBool("IsIdle", false);
        SetNewDestination();
        timeWalking = 0;
        t = 0;
        return true;
    }

	protected override ExecutionStatus Execution()
    {
        if(staffMember.plateCarrier.type != CarrieableItemType.None)
        {
            if (staffMember.agent.HasReachedDestination)
            {
                SetNewDestination();
            }
            return ExecutionStatus.InProcess;
        }
        if (staffMember.agent.HasReachedDestination)
        {
            staffMember.agent.speedMultiplier = 0.0f;
        }
        timeWalking += Time.deltaTime;
        // Slowing branch: the multiplier drops by 7 per second, so going from 1 to 0 takes about
        // 1/7 ≈ 0.14 s.
        if (timeWalking > 1 && staffMember.agent.currentCell.insideRestaurant)
        {
            t += Time.deltaTime;

            // Gradually decrease speedmultiplier for stop-start animation.
            staffMember.agent.speedMultiplier -= (Time.deltaTime) * 7;
            staffMember.agent.speedMultiplier = Mathf.Clamp01(staffMember.agent.speedMultiplier);

            //Idle pause time.
            if (t > 2)
            {
                t = 0;
                timeWalking = 0;
                staffMember.anim.SetBool("IsIdle", false);
                SetNewDestination();
            }
        }
        else
        {
            // Gradually increase speedmultiplier for stop-start animation.
            staffMember.agent.speedMultiplier += (Time.deltaTime) * 7;
            staffMember.agent.speedMultiplier = Mathf.Clamp01(staffMember.agent.speedMultiplier);
            if (staffMember.agent.HasReachedDestination)
            {
                SetNewDestination();
            }
        }
        return ExecutionStatus.InProcess;
    }

    private void SetNewDestination()
    {
        int tryAmount = 0;
        // SetDestination is tried before the counter check, so it is called at most 31 times. If
        // every call fails, the agent keeps its previous path state. ignorePathLength keeps these
        // walks out of avaragePathLength.
        while (!staffMember.agent.SetDestination(Pathfinding.GetRandomDestination(true), true) && tryAmount < 30)
            tryAmount++;
    }

	protected override bool IsValid(AIBase staffMember)
    {
        return true;
    }

    protected override void Cancelation()
    {
    }
}
