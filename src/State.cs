/*
 * Adapts Activity and ISaveable to protected hooks. Init stores the AI before InitializeState
 * runs, so every hook can use aiBase.
 */
using UnityEngine;

public abstract class State : Activity, ISaveable
{
	protected AIBase aiBase;

	public override bool Init(AIBase aiBase) {
		this.aiBase = aiBase;
		return InitializeState();
	}

	protected abstract bool InitializeState();

	public override ExecutionStatus Execute() {
		return ExecuteState();
	}

	protected abstract ExecutionStatus ExecuteState();

	public override void Cancel()
	{
		CancelState();
	}

	protected abstract void CancelState();

	public void Save(GameDataWriter writer) {
		SaveState(writer);
	}

	protected abstract void SaveState(GameDataWriter writer);

	public void Load(GameDataReader reader) {
		LoadState(reader);
	}

	protected abstract void LoadState(GameDataReader reader);
}
