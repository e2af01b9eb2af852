/// <summary>
/// Saved as int and used as an index (Plate.dishes). A plated dish's CarrieableItemType is the dish
/// value plus 100 (CarrieableItemType.Plate.Food), so the food values keep that order.
/// </summary>
public enum Dish
{
    Fries = 0,
    Pizza = 1,
    Steak = 2,
    Bread = 3,
    Burger = 4,
    Nuggets = 5,
    Chicken = 6,
    Beer = 7,
    Wine = 8
}
