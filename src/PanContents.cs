/// <summary>
/// What a pan can hold: steak, soup or chicken.
/// </summary>
public enum PanContents
{
    Steak,
    Soup,
    Chicken
}
