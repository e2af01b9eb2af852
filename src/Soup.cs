/*
 * Recipe registered for Dish.Beer that needs a stove. FindOrder requests only StartTomatoSoup
 * orders and returns that chain or null.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Soup : RecipeBase
{
    public Soup()
    {
        finalOrderType = typeof(StartTomatoSoup);
        dish = Dish.Beer;

        requiredEquipment.Add(KitchenEquipment.stoves);
    }

    public override Order[] FindOrder(StaffMember staffMember)
    {
        Order[] orders = null;

        orders = OrderManager.Instance.RequestOrder(typeof(StartTomatoSoup), staffMember);
        if (orders != null) return orders;

        return null;
    }
}
