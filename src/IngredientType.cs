/// <summary>
/// Values 0 to 5 (StorageManager loops over them), in the order of CarrieableItemType.Ingredients.
/// </summary>
public enum IngredientType
{
    Flour = 0,
    Patatoes = 1,
    Tomatoes = 2,
    Chicken = 3,
    Steak = 4,
    Wine = 5
}
