/*
 * Scenario asset whose map setup lays a vertical path with five trees, and whose other setup
 * replaces the challenges with three food-profit goals of rising size.
 */
using UnityEngine;

[CreateAssetMenu]
public class SaloonScenario : ScenarioBase
{
    public Item[] ignoredItems;
    public Texture2D wallTexture;
    public Texture2D wallTextureBothSides;
    public Color brickColor;
    public Item path;

    public override void InitializeMap(ObjectPlacer placer)
    {
        // This places 30 path tiles in column x = 19, covering y from 0 to 29 with no rotation.
        for (int i = 0; i < 30; i++)
            placer.PlaceItem(path, new Vector2Int(19, i), Quaternion.identity, 0);

        placer.PlaceTree(new Vector2Int(10, 25));
        placer.PlaceTree(new Vector2Int(17, 27));
        placer.PlaceTree(new Vector2Int(3, 27));
        placer.PlaceTree(new Vector2Int(3, 18));
        placer.PlaceTree(new Vector2Int(7, 16));
    }

    public override void InitializeOther()
    {
        // The list is cleared first so that it holds only these three goals, in order.
        challanges.Clear();
        challanges.Add(new MakeMoneyWithFood(1000, Dish.Steak));
        challanges.Add(new MakeMoneyWithFoods(1600, Dish.Steak, Dish.Burger));
        challanges.Add(new MakeMoneyWithType(2350, MoneyType.Food));
    }
}
