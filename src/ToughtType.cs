/// <summary>
/// Six ToughtType categories, Food first and FoodAterReceive last, numbered 0 to 5.
/// </summary>
public enum ToughtType
{
    Food,
    Decor,
    Time,
    Hygene,
    Sound,
    FoodAterReceive
}
