/// <summary>
/// Review text categories: one general, then one per topic.
/// </summary>
public enum ReviewTextType
{
    General,
    Decor,
    Hygiene,
    WaitingTime,
    Menu,
    Bladder
}
