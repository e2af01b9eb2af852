/*
 * Base for staff task sources; GetOrder returns null while isEnabled is false and otherwise defers
 * to the subclass's ReturnOrder.
 */
using UnityEngine;

public abstract class BehaviourBlock
{
    public abstract Order[] ReturnOrder(StaffMember staffMember);
    public bool isEnabled = true;

    public Order[] GetOrder(StaffMember staffMember)
    {
        if (!isEnabled)
            return null;
        return ReturnOrder(staffMember);
    }
}
