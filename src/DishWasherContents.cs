/// <summary>
/// Counts of the dishes in a dishwasher.
/// </summary>
public struct DishWasherContents
{
    public int plates;
    public int glasses;
    public int wineGlasses;
}
