/// <summary>
/// A scenario goal. GetState works the state out from the game; state is the state recorded by
/// ScenarioManager (and saved), so a goal stays completed once it was.
/// </summary>
public abstract class Challange
{
    public ChallangeState state;

    public abstract ChallangeState GetState();

    /// <summary> Progress from 0 to 1. </summary>
    public abstract float GetProgress();

    public abstract string GetProgressText();

    /// <summary> The goal as shown to the player. </summary>
    public abstract string GetChallange();
}
