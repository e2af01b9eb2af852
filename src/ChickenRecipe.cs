/*
 * Finds a chicken task for a staff member. FindOrder asks for AddWine, then StartPanChicken, then
 * PutPanOnStove, and returns the first chain found, or null when none is available. Only stoves
 * are registered as required equipment.
 */
using UnityEngine;

public class ChickenRecipe : RecipeBase
{
    public ChickenRecipe()
    {
        finalOrderType = typeof(AddWine);
        dish = Dish.Chicken;

        requiredEquipment.Add(KitchenEquipment.stoves);
    }

    public override Order[] FindOrder(StaffMember staffMember)
    {
        Order[] orders = null;

        orders = OrderManager.Instance.RequestOrder(typeof(AddWine), staffMember, true);
        if (orders != null) return orders;

        orders = OrderManager.Instance.RequestOrder(typeof(StartPanChicken), staffMember, true);
        if (orders != null) return orders;

        orders = OrderManager.Instance.RequestOrder(typeof(PutPanOnStove), staffMember, true);
        if (orders != null) return orders;

        return null;
    }
}
