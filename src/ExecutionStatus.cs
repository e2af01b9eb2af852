/// <summary>
/// Progress of a piece of work: in process, finished or canceled.
/// </summary>
public enum ExecutionStatus
{
    InProcess,
    Finished,
    Canceled
}
