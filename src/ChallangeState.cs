/// <summary>
/// Saved as int; InProgress is the default state of a new goal.
/// </summary>
public enum ChallangeState
{
    InProgress = 0,
    Completed = 1,
    Failed = 2
}
