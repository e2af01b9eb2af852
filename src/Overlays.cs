/// <summary>
/// OverLay.OpenOverlay takes these values as ints from the UI.
/// </summary>
public enum Overlays
{
    None,
    Decor,
    Hygene,
    Sound
}
