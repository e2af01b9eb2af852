/*
 * Defines the bread recipe, which ends with PutDoughInOven and needs mixers and ovens. FindOrder
 * asks for the oven step before the mixer step, so dough that is already mixed is baked first.
 */
using UnityEngine;

public class BreadRecipe : RecipeBase
{
    public BreadRecipe()
    {
        finalOrderType = typeof(PutDoughInOven);
        dish = Dish.Bread;
        requiredEquipment.Add(KitchenEquipment.mixers);
        requiredEquipment.Add(KitchenEquipment.ovens);
    }
    public override Order[] FindOrder(StaffMember staffMember)
    {

        Order[] ordersArray = null;

        ordersArray = OrderManager.Instance.RequestOrder(typeof(PutDoughInOven), staffMember, false, true);
        // The furnace of the last order in the returned array is set to hold bread food before the
        // orders are handed out.
        if (ordersArray != null)
        {
            ((PutDoughInOven)ordersArray[ordersArray.Length - 1].testActivity).furnace.SetFoodAndPlateType(PlateState.Food, Dish.Bread);
            return ordersArray;
        }

        // A mixer order is only requested when no oven order exists.
        ordersArray = OrderManager.Instance.RequestOrder(typeof(UseMixer), staffMember, false, true);
        if (ordersArray != null)
        {
            return ReturnTimeBlockingOrder(ordersArray, 10f);
        }


        return null;
    }
}
