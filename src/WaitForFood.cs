/*
 * Guest state for waiting in GuestSpawner's line. Joining fails when 8 or more guests are already
 * queued. Each frame the guest tries TryFindSeat, and it finishes on success or after more than 25
 * s spent standing at its spot. On finish or cancel it leaves the line and calls UpdateQueue.
 * timeWaiting is saved and loaded, so the wait survives a reload.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaitForFood : State
 {
    public float timeWaiting = 0;

    protected override bool InitializeState()
    {
        if (Singleton<GuestSpawner>.Instance.line.Count > 7)
            return false;
        aiBase.anim.SetBool("IsIdle", false);
        Singleton<GuestSpawner>.Instance.line.Add(this);
        Singleton<GuestSpawner>.Instance.UpdateQueue();
        return true;
    }

    protected override ExecutionStatus ExecuteState()
    {
        // Only time spent standing still counts, not time walking up the line.
        if(aiBase.agent.HasReachedDestination)
            timeWaiting += Time.deltaTime;
        if (((Guest)aiBase).TryFindSeat() || timeWaiting > 25)
        {
            Singleton<GuestSpawner>.Instance.line.Remove(this);
            Singleton<GuestSpawner>.Instance.UpdateQueue();
            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    public void SetLineDesination(Vector3 destination)
    {
        // Moves shorter than 0.5 units are ignored, so small line shifts do not restart pathing.
        if (Vector3.Distance(destination, aiBase.transform.position) < 0.5f)
            return;
        aiBase.agent.SetDestination(destination);
    }

    protected override void CancelState()
    {
        Singleton<GuestSpawner>.Instance.line.Remove(this);
        Singleton<GuestSpawner>.Instance.UpdateQueue();
    }

    protected override void SaveState(GameDataWriter writer)
    {
        writer.Write(timeWaiting);
    }

    protected override void LoadState(GameDataReader reader)
    {
        timeWaiting = reader.ReadFloat();
    }
}
