/*
 * A guest state that walks to a random grid cell and squats there for about 9 seconds while the
 * guest's Anus emits pieces. When done, it resets the bladder, shows the pants again and submits a
 * brooming order for the dirt on that cell. The constructor stores only the guest.
 */
using UnityEngine;

public class TakingShitOnFloor : State
{
    GridCell cell;
    float time;
    Guest guest;
    FloorPoop floorPoop;

    public TakingShitOnFloor(Guest guest, Interactable interactable, GuestState guestState)
    {
        this.guest = guest;
    }

    protected override bool InitializeState()
    {
        cell = Grid.Instance.CellFromWorldPoint(Pathfinding.GetRandomDestination(true));
        // The state fails to start when no cell is found or the agent cannot take the destination.
        if (cell == null)
        {
            return false;
        }

        aiBase.anim.SetBool("IsSitting", false);
        // The guest stands 0.4 units along world forward from the cell centre.
        return aiBase.agent.SetDestination(cell.worldPosition + Vector3.forward * .4f);
    }

    protected override ExecutionStatus ExecuteState()
    {
        if (aiBase.agent.HasReachedDestination)
        {
            // The guest faces away from the cell centre, with its back towards the cell.
            aiBase.transform.rotation = Quaternion.LookRotation(aiBase.transform.position - cell.worldPosition);
            time += Time.deltaTime;
            aiBase.anim.SetBool("ShitOnFloor", true);

            ((Guest)aiBase).anus.StartPooping();

            if (((Guest)aiBase).gender == Gender.Men)
            {
                // Only men's pants are hidden, but they are re-enabled below for every gender.
                aiBase.GetComponentInChildren<Clothing>().pantsObject.SetActive(false);
            }

            // time only counts after arrival, so the 9 seconds exclude walking.
            if (time > 9)
            {
                ((Guest)aiBase).state.Bladder = 0;
                aiBase.anim.SetBool("ShitOnFloor", false);
                ((Guest)aiBase).anus.StopPooping();
                
                aiBase.GetComponentInChildren<Clothing>().pantsObject.SetActive(true);

                HygeneManager.Instance.GetDirt(cell).SubmitBroomingOrder();

                return ExecutionStatus.Finished;
            }
        }

        return ExecutionStatus.InProcess;
    }

    public void AddPoop()
    {
    }

    protected override void CancelState()
    {
    }

    protected override void SaveState(GameDataWriter writer)
    {
    }

    protected override void LoadState(GameDataReader reader)
    {
    }
}
