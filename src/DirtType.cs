/// <summary>
/// Dirt is left by walking agents and gets a brooming order once it reaches a level; Poop by guests,
/// and gets one when it shows.
/// </summary>
public enum DirtType
{
    Dirt,
    Poop
}
