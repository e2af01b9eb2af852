/*
 * Offers only a research order, or null when none can be requested.
 */
using UnityEngine;

public class ReseachingBehaviourBlock : BehaviourBlock
{
    public override Order[] ReturnOrder(StaffMember staffMember)
    {
        return Singleton<OrderManager>.Instance.RequestOrder(typeof(Reseaching), staffMember);
    }
}
