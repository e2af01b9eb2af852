/// <summary>
/// Guest happiness stat kinds, from menu variety to bladder.
/// </summary>
public enum HappinessStatTypes
{
    MenuVariety,
    Price,
    Decor,
    Sound,
    Hygene,
    WaitingTime,
    Bladder
}
