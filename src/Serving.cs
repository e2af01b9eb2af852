/*
 * Requests a DeliverBeer order first and a DeliverFood order only when that fails; the result is
 * null when neither exists.
 */
using UnityEngine;

public class Serving : BehaviourBlock
{
    public override Order[] ReturnOrder(StaffMember staffMember)
    {
        Order[] order = null;
        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(DeliverBeer), staffMember);
        if(order == null)
            order = Singleton<OrderManager>.Instance.RequestOrder(typeof(DeliverFood), staffMember);

        return order;        
    }
}
