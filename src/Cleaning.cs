/*
 * Offers toilet cleaning before sweeping and passes true as the third argument to both requests;
 * the result is null when neither order is available.
 */
using UnityEngine;

public class Cleaning : BehaviourBlock
{
    public override Order[] ReturnOrder(StaffMember staffMember)
    {
        Order[] order = null;

        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(CleanToilet), staffMember, true);
        if (order != null)
            return order;

        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(Brooming), staffMember, true);

        return order;
    }
}
