/*
 * Finds a pizza task for a staff member, in this priority: bake a pizza (PutPizzaInOven), make one
 * (MakePizza), collect dough paired with a counter order, and finally mix dough. The first chain
 * that qualifies is returned, or null.
 */
using System;
using UnityEngine;

public class PizzaRecipe : RecipeBase
{
    public PizzaRecipe()
    {
        finalOrderType = typeof(PutPizzaInOven);
        dish = Dish.Pizza;

        requiredEquipment.Add(KitchenEquipment.ovens);
        requiredEquipment.Add(KitchenEquipment.mixers);
    }

    public override Order[] FindOrder(StaffMember staffMember)
    {
        Order[] orders = null;

        orders = OrderManager.Instance.RequestOrder(typeof(PutPizzaInOven), staffMember, true);
        // The last order in the baking chain carries the PutPizzaInOven activity. Its furnace is
        // set to Food plates of Dish.Pizza before the chain is returned.
        if (orders != null) { ((PutPizzaInOven)orders[orders.Length - 1].testActivity).furnace.SetFoodAndPlateType(PlateState.Food, Dish.Pizza); return orders; }

        orders = OrderManager.Instance.RequestOrder(typeof(MakePizza), staffMember, true);
        if (orders != null) return orders;

        orders = OrderManager.Instance.RequestOrder(typeof(CollectDough), staffMember, true);
        if (orders != null)
        {
            // A collect-dough chain is handed out only if a PutPizzaOnCounter chain also exists.
            // The counter chain's final order is appended as one extra element. If that order
            // already appears in the collect-dough chain, both chains are dropped and the search
            // moves on to mixing.
            Order[] counterOrders = OrderManager.Instance.RequestOrder(typeof(PutPizzaOnCounter), staffMember); ;

            bool invalidOrder = false;
            if (counterOrders != null)
            {
                for (int i = 0; i < orders.Length; i++)
                {
                    if (orders[i] == counterOrders[counterOrders.Length - 1])
                    {
                        invalidOrder = true;
                    }
                }

                if (!invalidOrder)
                {
                    Order[] combinedOrders = new Order[orders.Length + 1];
                    Array.Copy(orders, combinedOrders, orders.Length);
                    combinedOrders[combinedOrders.Length - 1] = counterOrders[counterOrders.Length - 1];
                    return combinedOrders;
                }
            } 
        }

        orders = OrderManager.Instance.RequestOrder(typeof(UseMixer), staffMember, true);
        Order requestedPlate = KitchenManager.Instance.GetPlate(PlateState.Dough, staffMember);
        // Mixing is offered only while no dough plate is available to this staff member. The chain
        // is passed through ReturnTimeBlockingOrder with 7.
        if (orders != null && requestedPlate == null) return ReturnTimeBlockingOrder(orders, 7);

        return null;
    }
}
