/// <summary>
/// Dirt is left by walking agents; Poop by guests, and gets a brooming order when it shows.
/// </summary>
public enum DirtType
{
    Dirt,
    Poop
}
