/*
 * Holds the work orders posted by one object. Tracked orders are hooked to their Finish event so
 * that finished ones drop out, and non-repeatable ones are also hooked to orderInitialized, which
 * is relayed as this component's own event. Anonymous orders sit in a second list with no hooks.
 * Removing takes orders out of OrderManager without cancelling them, while cancelling also calls
 * CancelOrder on each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Interactable : MonoBehaviour
{
    private List<Order> orders = new List<Order>();
    private List<Order> annonymousOrders = new List<Order>();

    private int lastOrderIndex = 0;
    public event Action orderInitialized;

    /// <summary>
    /// Hands out tracked orders round-robin: the cursor wraps to 0 past the end and advances after
    /// each hand-out. With three orders and the cursor at 3, it resets to 0, returns orders[0] and
    /// leaves the cursor at 1. If the order at the cursor is finished, it returns null without
    /// advancing.
    /// </summary>
    public Order GetOrder()
    {
        if (orders.Count == 0)
        {
            return null;
        }

        if (lastOrderIndex >= orders.Count)
        {
            lastOrderIndex = 0;
        }

        if (orders[lastOrderIndex] != null && orders[lastOrderIndex].finished)
        {
            return null;
        }

        lastOrderIndex++;
        return orders[lastOrderIndex - 1];
    }

    /// <summary>
    /// When orderAvailabe is set, only orders with no staff member assigned count as a match.
    /// </summary>
    public bool OrdersContainsType(Type type, bool orderAvailabe = false)
    {
        for (int i = 0; i < orders.Count; i++)
        {
            if (orders[i].testActivity.GetType() == type)
            {
                if (!orderAvailabe || orders[i].staffMember == null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void SubmitOrder(Interaction order)
    {
        SubmitOrder(order, 1, true);
    }

    public void SubmitOrder(Interaction order, bool cancelOtherOthers)
    {
        SubmitOrder(order, 1, cancelOtherOthers);
    }

    public void SubmitOrder(Interaction order, int count)
    {
        SubmitOrder(order, count, true);
    }

    public void SubmitAnnonymousOrder(Interaction order, int count)
    {
        RemoveAnnonymousOrders();

        for (int i = 0; i < count; i++)
        {
            Order newOrder = new Order(order, transform.position);
            annonymousOrders.Add(newOrder);
        }
    }

    public void SubmitOrder(Interaction order, int count, bool cancelOtherOrders)
    {
        if (cancelOtherOrders)
        {
            RemoveOrders();
        }

        for (int i = 0; i < count; i++)
        {
            // Every copy wraps the same Interaction instance, placed at the object's current
            // position.
            Order newOrder = new Order(order, transform.position);
            orders.Add(newOrder);

            if (!newOrder.testActivity.repeatable)
            {
                newOrder.orderInitialized += OrderInit;
            }

            newOrder.Finish += OrderFinish;
        }
    }

    public void RemoveAllOrders()
    {
        RemoveOrders();

        RemoveAnnonymousOrders();
    }

    private void RemoveOrders()
    {
        // Walks backwards so that RemoveAt does not shift entries still to be visited.
        for (int i = orders.Count - 1; i >= 0; i--)
        {
            // Repeatable orders survive, so standing offers (the cabinet's, on the Interactable its
            // counter shares) stay when an order that replaces the others is submitted.
            if (!orders[i].testActivity.repeatable)
            {
                Singleton<OrderManager>.Instance.RemoveOrder(orders[i]);
                orders.RemoveAt(i);
            }
        }
    }

    private void RemoveAnnonymousOrders()
    {
        for (int i = 0; i < annonymousOrders.Count; i++)
        {
            Singleton<OrderManager>.Instance.RemoveOrder(annonymousOrders[i]);
        }

        annonymousOrders.Clear();
    }

    /// <summary>
    /// Cancels only anonymous orders that are neither finished nor already cancelled, and unlike
    /// RemoveAnnonymousOrders it does not call OrderManager.RemoveOrder.
    /// </summary>
    public void CancelAnnonymousOrders()
    {
        for (int i = 0; i < annonymousOrders.Count; i++)
        {
            if(annonymousOrders[i] != null && !annonymousOrders[i].finished && !annonymousOrders[i].canceled)
            {
                annonymousOrders[i].CancelOrder();
            }
        }

        annonymousOrders.Clear();
    }

    public void CancelAllOrders()
    {
        CancelOrders();

        CancelAnnonymousOrders();
    }

    /// <summary>
    /// Unlike RemoveOrders, this drops repeatable orders too and calls CancelOrder on each.
    /// </summary>
    public void CancelOrders()
    {
        for (int i = 0; i < orders.Count; i++)
        {
            if (orders[i] != null)
            {
                Singleton<OrderManager>.Instance.RemoveOrder(orders[i]);

                orders[i].CancelOrder();
            }
        }

        orders.Clear();
    }

    private void OrderInit()
    {
        orderInitialized?.Invoke();
    }
    /// <summary>
    /// Sweeps every finished order, not only the one that fired, and unhooks the handler so that a
    /// removed order no longer calls back.
    /// </summary>
    private void OrderFinish()
    {
        for (int i = orders.Count - 1; i >= 0; i--)
        {
            if (orders[i].finished)
            {
                orders[i].Finish -= OrderFinish;
                orders.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Drops non-repeatable orders that no staff member has taken; repeatable ones stay.
    /// </summary>
    public void RemoveNonInitializedOrders()
    {
        for (int i = orders.Count - 1; i >= 0; i--)
        {
            if (orders[i].staffMember == null && !orders[i].testActivity.repeatable)
            {
                Singleton<OrderManager>.Instance.RemoveOrder(orders[i]);
                orders.RemoveAt(i);
            }
        }
    }

    private void OnDestroy()
    {
        // CancelOrders calls OrderManager, so cancelling is skipped when that singleton is already
        // gone.
        if (Singleton<OrderManager>.Instance != null)
        {
            CancelAllOrders();
        }
    }
}
