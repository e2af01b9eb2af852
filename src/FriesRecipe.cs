/*
 * Makes fries using a fryer. FindOrder asks only for StartFryer orders and returns the chain it
 * gets, or null when none is available.
 */
using UnityEngine;

public class FriesRecipe : RecipeBase
{
    public FriesRecipe()
    {
        finalOrderType = typeof(StartFryer);
        dish = Dish.Fries;

        requiredEquipment.Add(KitchenEquipment.fryers);
    }

    public override Order[] FindOrder(StaffMember staffMember)
    {
        Order[] orders = null;

        orders = OrderManager.Instance.RequestOrder(typeof(StartFryer), staffMember, true);
        if (orders != null) return orders;

        return null;
    }
}
