/*
 * A job registered with OrderManager on construction, wrapping a template Interaction. GetActivity
 * hands out fresh copies wired so that Initialized calls TakeOnOrder, Canceled calls QueueOrder
 * and Finished calls CompleteOrder. testActivity is a separate copy used for Test checks and as
 * the marker OrderQueue matches on. cost drives heap ordering through CompareTo.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Order : IHeapItem<Order>
{
    public Order parent;
    public int cost;
    private int heapIndex;

    private Interaction activity;
    public Interaction testActivity;

    public AIBase staffMember { get; private set;}

    public event System.Action Finish;
    public event System.Action orderInitialized;

    public bool finished { get; private set; }
    public bool canceled { get; private set; }

    public Vector3 position;

    public Order(Interaction activity, Vector3 position)
    {
        this.activity = activity;
        // Kept apart from the copies handed out, so its reference identity stays stable for
        // OrderQueue to compare against.
        testActivity = activity.Copy();
        staffMember = null;
        Singleton<OrderManager>.Instance.AddOrder(this);
        this.position = position;
    }

    /// <summary>
    /// Reached both from OrderQueue.EnqueueOrder and from a copy's Initialized event. Claiming by a
    /// different AI cancels the previous holder's current activity.
    /// </summary>
    public void TakeOnOrder(AIBase staffMember)
    {
        if (this.staffMember != staffMember)
        {
            if(this.staffMember != null)
                this.staffMember.CancelActivity();
        }
        this.staffMember = staffMember;
        Singleton<OrderManager>.Instance.ordersInProcess.Add(this);
        if (orderInitialized != null)
            orderInitialized();
    }

    /// <summary>
    /// Returns the order to the unassigned pool, but only if it is unfinished and still held by
    /// this waiter.
    /// </summary>
    public void QueueOrder(AIBase waiter)
    {
        if (finished || staffMember != waiter)
            return;
        staffMember = null;
        Singleton<OrderManager>.Instance.ordersInProcess.Remove(this);
    }

    /// <summary>
    /// A non-repeatable order is removed and marked finished. A repeatable one only leaves
    /// ordersInProcess, so it can be taken again.
    /// </summary>
    public void CompleteOrder()
    {
        if (!testActivity.repeatable)
        {
            Singleton<OrderManager>.Instance.RemoveOrder(this);
            finished = true;
            if (Finish != null)
            {
                Finish();
                if(testActivity.GetType() == typeof(PutPizzaInOven))
                {
                    if (Finish?.GetInvocationList().Length > 1)
                    {
                        Debug.Log("Het is mogelijk");
                        return;
                    }
                }
            }
        }
        else
            Singleton<OrderManager>.Instance.ordersInProcess.Remove(this);
    }

    public void CancelOrder()
    {
        // canceled is set regardless. The holder's activity is cancelled only while the order is
        // still live.
        if (staffMember != null && !finished && !canceled)
            staffMember.CancelActivity();
        canceled = true;
        Singleton<OrderManager>.Instance.RemoveOrder(this);
    }

    /// <summary>
    /// Returns null once cancelled. Each call produces a new copy with its own state, subscribed to
    /// this order's handlers.
    /// </summary>
    public Interaction GetActivity()
    {
        if (canceled)
            return null;
        Interaction activity = this.activity.Copy();
        activity.Finished += CompleteOrder;
        activity.Initialized += TakeOnOrder;
        activity.Canceled += QueueOrder;
        return activity;
    }

    public System.Type GetOrderType()
    {
        return activity.GetType();
    }

    public bool TestOrder(StaffMember member)
    {
        return testActivity.Test(member);
    }

    public int HeapIndex { get { return heapIndex;} set { heapIndex = value;} }

    public int CompareTo(Order nodeToCompare)
    {
        // Negated so that, on the heap, the lowest cost comes out first.
        return -cost.CompareTo(nodeToCompare.cost);
    }
}
