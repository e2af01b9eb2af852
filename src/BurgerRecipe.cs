/*
 * Finds the next burger-related task for a staff member. FindOrder asks the order manager for each
 * candidate order type in a fixed priority (MakeBurger, StartSoup, PutPanOnStove, PutDoughInOven,
 * UseMixer) and returns the first chain it gets, or null if none is available. Three of these
 * chains go through ReturnTimeBlockingOrder with 10. The constructor records the final order type
 * and the dish, and registers mixers, stoves and ovens as required equipment.
 */
using UnityEngine;

public class BurgerRecipe : RecipeBase
{
    private bool steak;
    private float steakMade;

    private Order steakOrder;

    public BurgerRecipe()
    {
        finalOrderType = typeof(MakeBurger);
        dish = Dish.Burger;

        requiredEquipment.Add(KitchenEquipment.mixers);
        requiredEquipment.Add(KitchenEquipment.stoves);
        requiredEquipment.Add(KitchenEquipment.ovens);
    }

    public override Order[] FindOrder(StaffMember staffMember)
    {
        Order[] orders = null;

        orders = OrderManager.Instance.RequestOrder(typeof(MakeBurger), staffMember, true);
        if (orders != null) return orders;

        orders = ReturnTimeBlockingOrder(OrderManager.Instance.RequestOrder(typeof(StartSoup), staffMember, true), 10);
        if (orders != null) return orders;

        orders = OrderManager.Instance.RequestOrder(typeof(PutPanOnStove), staffMember, true);
        if (orders != null) return orders;

        orders = ReturnTimeBlockingOrder(OrderManager.Instance.RequestOrder(typeof(PutDoughInOven), staffMember, true), 10);
        // The last order in a dough-baking chain carries the PutDoughInOven activity. Its furnace
        // is set to BurgerBread plates of Dish.Bread before the chain is handed out.
        if (orders != null) { ((PutDoughInOven)orders[orders.Length - 1].testActivity).furnace.SetFoodAndPlateType(PlateState.BurgerBread, Dish.Bread); return orders; }

        orders = ReturnTimeBlockingOrder(OrderManager.Instance.RequestOrder(typeof(UseMixer), staffMember, true), 10);
        if (orders != null) return orders;

        return null;
    }

    /// <summary>
    /// Records that a steak is ready and the time it happened. It then unsubscribes itself from
    /// steakOrder's Finish event, so each subscription runs it at most once.
    /// </summary>
    private void FinishSteak()
    {
        steak = true;
        steakMade = Time.time;
        steakOrder.Finish -= FinishSteak;
    }
}
