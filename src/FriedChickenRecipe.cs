/*
 * Makes nuggets using a fryer. FindOrder asks only for StartChicken, without the third argument
 * the other recipes pass as true, and returns that chain or null.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class FriedChickenRecipe : RecipeBase
{
    public FriedChickenRecipe()
    {
        finalOrderType = typeof(StartChicken);
        dish = Dish.Nuggets;

        requiredEquipment.Add(KitchenEquipment.fryers);
    }

    public override Order[] FindOrder(StaffMember staffMember)
    {
        Order[] orders = null;

        orders = OrderManager.Instance.RequestOrder(typeof(StartChicken), staffMember);
        if (orders != null) return orders;

        return null;
    }
}
