/// <summary>
/// The two kinds of glass: beer glasses and wine glasses.
/// </summary>
public enum glasstypes
{
    beerglass,
    wineglass
}
