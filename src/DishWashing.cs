/*
 * Picks dishwashing work in a fixed priority: start the dishwasher, load it, shelve clean dishes,
 * clean the machine, and finally force it on. The first non-null order is returned.
 */
using UnityEngine;

public class DishWashing : BehaviourBlock
{
    public override Order[] ReturnOrder(StaffMember staffMember)
    {
        Order[] order = null;
        //Collect dishes and glasses
        //If dirty dishes on counter
        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(TurnOnDishWasher), staffMember);
        if (order != null)
        {
            return order;
        }

        //colelct dirty glasses
        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(PutPlateInDishwasher), staffMember);
        if (order != null)
        {
            return order;
        }

        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(PutDishesInCabinet), staffMember);
        if (order != null)
            return order;

        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(CleanDishwasher), staffMember);
        if (order != null)
            return order;

        // Reached only when every earlier source returned null, and its result is returned even if
        // it is null too.
        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(ForceDishwashingOn), staffMember);
        return order;
    }
}
