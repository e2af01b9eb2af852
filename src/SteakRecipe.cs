/*
 * Recipe for Dish.Steak that needs stoves. FindOrder asks for StartSoup first and PutPanOnStove
 * second, returning the first chain found or null if neither is available.
 */
using UnityEngine;

public class SteakRecipe : RecipeBase
{
    public SteakRecipe()
    {
        finalOrderType = typeof(StartSoup);
        dish = Dish.Steak;

        requiredEquipment.Add(KitchenEquipment.stoves);
    }

    public override Order[] FindOrder(StaffMember staffMember)
    {
        Order[] orders = null;

        orders = OrderManager.Instance.RequestOrder(typeof(StartSoup), staffMember, true);
        if (orders != null) return orders;

        orders = OrderManager.Instance.RequestOrder(typeof(PutPanOnStove), staffMember, true);
        if (orders != null) return orders;


        return null;
    }


}
