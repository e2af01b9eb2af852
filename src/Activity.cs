/*
 * Contract for everything an AIBase runs: Init starts the activity and reports success, Execute is
 * called once per frame until it stops returning InProcess, and Cancel stops it early.
 */
using UnityEngine;

public abstract class Activity
{
	public abstract ExecutionStatus Execute();
	public abstract void Cancel();
	public abstract bool Init(AIBase aiBase);
}
