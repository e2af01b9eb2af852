using UnityEngine;

public class Serving : BehaviourBlock
{
    public override Interaction.Order[] ReturnOrder(StaffMember staffMember)
    {
        Interaction.Order[] order = null;
        // Drinks are delivered before food.
        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(DeliverBeer), staffMember);
        if(order == null)
            order = Singleton<OrderManager>.Instance.RequestOrder(typeof(DeliverFood), staffMember);

        return order;        
    }
}
