/*
 * Per-AI list of pending work. activityQueue holds every activity in run order, and orderQueue
 * holds the Orders among them, matched by each order's testActivity reference. The head of
 * activityQueue is the current item. When the head is an order's marker, GetActivity returns a
 * fresh copy from Order.GetActivity and skips orders that are finished or cancelled. Refresh,
 * raised by OrderManager, purges finished or cancelled orders behind the head.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderQueue
{
    List<Activity> activityQueue = new List<Activity>();
    List<Order> orderQueue = new List<Order>();
    AIBase staffMember;

    public event OrderDequeue orderDequeue;
    public event System.Action orderRemoved;

    public OrderQueue(AIBase staffMember)
    {
        Singleton<OrderManager>.Instance.Refresh += Refresh;
        this.staffMember = staffMember;
    }

    /// <summary>
    /// An order already queued is removed first, so it appears once, at the end.
    /// </summary>
    public void EnqueueOrder(Order order, AIBase staffMember)
    {
        if(orderQueue.Contains(order))
        {
            DequeueOrder(order);
            Debug.Log("Double Enque");
        }
        activityQueue.Add(order.testActivity);
        orderQueue.Add(order);
        order.TakeOnOrder(staffMember);
    }

    public void EnqueueActivity(Activity activity)
    {
        activityQueue.Add(activity);
    }

    public void EnqueueFollowupActivity(Activity activity)
    {
        // Places the activity right after the current head. List.Insert at index 1 needs at least
        // one entry.
        activityQueue.Insert(1, activity);
    }

    /// <summary>
    /// Drops the head. If the head is the first order's marker, listeners are notified and the
    /// order is released through QueueOrder.
    /// </summary>
    public void DequeueOrder()
    {
        if (activityQueue.Count > 0)
        {
            if(orderQueue.Count > 0 && activityQueue[0] == orderQueue[0].testActivity)
            {
                if (orderDequeue != null)
                    orderDequeue(orderQueue[0]);
                orderQueue[0].QueueOrder(staffMember);
                activityQueue.Remove(orderQueue[0].testActivity);
                orderQueue.RemoveAt(0);
            }
            else
                activityQueue.RemoveAt(0);
        }
    }

    /// <summary>
    /// Unlike the overload above, this does not call QueueOrder, so the order stays assigned.
    /// </summary>
    public void DequeueOrder(Order order)
    {
        if (orderQueue.Contains(order))
        {
            if (orderDequeue != null)
                orderDequeue(order);
            activityQueue.Remove(order.testActivity);
            orderQueue.Remove(order);
        }
    }

    public bool ContainsActivity(System.Type type)
    {
        for(int i = 0; i < activityQueue.Count; i++)
        {
            if (activityQueue[i].GetType() == type)
                return true;
        }
        return false;
    }

    public Activity GetActivity()
    {
        while (activityQueue.Count > 0)
        {
            if (orderQueue.Count > 0 && orderQueue[0].testActivity == activityQueue[0])
            {
                if(!orderQueue[0].finished && !orderQueue[0].canceled)
                    return orderQueue[0].GetActivity();
                else
                {
                    // Finished or cancelled orders at the head are dropped, and the loop checks
                    // the new head.
                    DequeueOrder();
                }
            }
            else
                return activityQueue[0];
        }
        return null;
    }
    
    public void Refresh()
    {
        for(int i = 0; i < orderQueue.Count; i++)
        {
            // The head is skipped because it may be running. GetActivity removes it later if it is
            // finished or cancelled.
            if (i == 0)
                continue;
            if (orderQueue[i].finished || orderQueue[i].canceled)
            {
                DequeueOrder(orderQueue[i]);
                // Removal shifts later entries down, so the index is stepped back to avoid
                // skipping one.
                i--;
            }
        }
    }
}
