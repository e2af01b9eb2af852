/*
 * Keeps open work orders grouped by the type that GetOrderType returns. It also keeps a second
 * list of orders whose activity leaves the worker carrying something. Orders in ordersInProcess
 * are skipped by the lookups, except by OrderIsAvailable(Order). The main RequestOrder overload
 * copies one type's list, optionally sorts it by distance, and walks the available orders. When an
 * order needs a carried item, ResolverPreconditions runs a cost-ordered search over the
 * item-changing orders. That search builds a chain taking the worker from what it holds to what
 * the order needs. RemoveOrder raises Refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OrderManager : Singleton<OrderManager>
{
    private Dictionary<Type, List<Order>> orders = new Dictionary<Type, List<Order>>();
    /// <summary>
    /// Holds the orders whose activity ends with an item other than None; each is also in orders.
    /// </summary>
    private List<Order> carrieableItemChangingOrders = new List<Order>();

    public event Action Refresh;
    /// <summary>
    /// Orders already claimed by a worker; the lookups below treat them as unavailable.
    /// </summary>
    public HashSet<Order> ordersInProcess = new HashSet<Order>();

    /// <summary>
    /// Get an order of a certain type
    /// </summary>
    /// <param name="orderType">The type of order</param>
    /// <param name="index">In what index of the avaialble orders</param>
    /// <returns>The order found</returns>
    public Order RequestOrder(Type orderType, int index)
    {
        if (!orders.ContainsKey(orderType))
        {
            return null;
        }

        if (orders[orderType].Count <= 0)
        {
            return null;
        }

        // The index counts only available orders. For example, with [A, B (in process), C], index
        // 1 returns C.
        int orderIndex = 0;
        for (int i = 0; i < orders[orderType].Count; i++)
        {
            if (!ordersInProcess.Contains(orders[orderType][i]))
            {
                if (orderIndex == index)
                {
                    return orders[orderType][i];
                }

                orderIndex++;
            }
        }

        return null;
    }

    /// <summary>
    /// Get the indexed available order from a manually sorted array
    /// </summary>
    public Order RequestOrder(Type orderType, int index, Order[] orders)
    {
        // This orders parameter hides the field, so only the caller's array is searched.
        if (orders.Length == 0)
        {
            return null;
        }

        int orderIndex = 0;
        for (int i = 0; i < orders.Length; i++)
        {
            if (!ordersInProcess.Contains(orders[i]))
            {
                if (orderIndex == index)
                {
                    return orders[i];
                }

                orderIndex++;
            }
        }

        return null;
    }

    /// <summary>
    /// Get all available orders of a certain orderType
    /// </summary>
    /// <param name="type">Type of the order</param>
    /// <param name="staffMember">The staffmember requesting and doing the order</param>
    /// <param name="closest">Il the request closest to the staffMember</param>
    /// <param name="test">Do we check if the request is executeable</param>
    public Order[] RequestOrder(Type type, AIBase staffMember, bool closest = false, bool test = true)
    {
        if (!orders.ContainsKey(type))
        {
            return null;
        }

        // Working on a copy lets the sort leave the stored list in its original order.
        Order[] orderList = new Order[orders[type].Count];
        orders[type].CopyTo(orderList);

        if (closest)
        {
            // sort the list by distance to the staff member (bubble sort)
            for (int i = 0; i < orderList.Length; i++)
            {
                // Compares squared distances, which gives the same order as real distances without
                // square roots.
                for (int j = 1; j < orderList.Length - i; j++)
                {
                    if ((staffMember.transform.position - orderList[j - 1].position).sqrMagnitude >
                        (staffMember.transform.position - orderList[j].position).sqrMagnitude)
                    {
                        Order temp = orderList[j - 1];
                        orderList[j - 1] = orderList[j];
                        orderList[j] = temp;
                    }
                }
            }
        }

        int orderIndex = 0;
        // orderIndex counts available orders in the sorted copy. Each failure moves on to the next
        // one and discards the chain built so far.
        Order nextOrder = OrderManager.Instance.RequestOrder(type, orderIndex, orderList);
        List<Order> orderChain = new List<Order>();
        bool foundOrder = false;

        while (nextOrder != null)
        {
            // An order that needs an item is skipped unless a chain of item-changing orders can
            // supply it.
            if (nextOrder.testActivity.preCarrieableItemType.Count > 0)
            {
                if (!ResolverPreconditions(nextOrder, staffMember, orderChain, false))
                {
                    orderIndex++;
                    nextOrder = OrderManager.Instance.RequestOrder(type, orderIndex, orderList);
                    orderChain.Clear();
                    continue;
                }
            }

            Interaction interaction = nextOrder.GetActivity();
            // With test off, the order is returned without testing its own interaction; a
            // precondition chain is still resolved first.
            if (!test)
            {
                foundOrder = true;
                orderChain.Add(nextOrder);
                break;
            }

            // After a chain the worker will hold what the order needs, so only its own validity is
            // tested.
            if (interaction.Test(staffMember, orderChain.Count > 0))
            {
                foundOrder = true;
                orderChain.Add(nextOrder);
                break;
            }

            orderIndex++;
            nextOrder = OrderManager.Instance.RequestOrder(type, orderIndex, orderList);
            orderChain.Clear();
        }

        // The array lists chain steps in the order they are done, with the requested order last.
        if (foundOrder)
        {
            return orderChain.ToArray();
        }

        return null;
    }

    /// <summary>
    /// Searches backwards from the order through item-changing orders, where a neighbour is any
    /// order whose post item is one of the current order's pre items. It stops at the first order
    /// whose needs are met by what the worker's plateCarrier holds, or that needs nothing. parent
    /// and cost are written on the shared Order objects.
    /// </summary>
    public bool ResolverPreconditions(Order order, AIBase staffMember, List<Order> orderChain, bool bruteForce)
    {
        if (order == null)
        {
            return false;
        }

        Heap<Order> ordersToSearch = new Heap<Order>(carrieableItemChangingOrders.Count);
        HashSet<Order> searchedOrders = new HashSet<Order>();
        // Each interaction class is expanded at most once per search, so a chain never holds two
        // steps of the same activity type.
        HashSet<Type> usedInteractionTypes = new HashSet<Type>();

        order.cost = 0;
        order.parent = null;
        ordersToSearch.Add(order);

        while (ordersToSearch.Count > 0)
        {
            Order currentOrder = ordersToSearch.RemoveFirst();
            Interaction activity = currentOrder.testActivity;
            searchedOrders.Add(currentOrder);

            if (activity.preCarrieableItemType.Contains(staffMember.plateCarrier.type) || activity.preCarrieableItemType.Count == 0)
            {
                // If the root order itself is satisfied by what the worker holds, the path is
                // empty and true is returned with nothing added.
                Order[] path = RetracePath(currentOrder);

                if (!bruteForce)
                {
                    // stepFailed is true when some path step fails its test; the search is then
                    // redone testing each neighbour as it is expanded. Only the first step starts
                    // from what the worker holds now; each later one from the step before.
                    bool stepFailed = false;

                    for (int i = 0; i < path.Length; i++)
                    {
                        if (!path[i].testActivity.Test(staffMember, i > 0))
                        {
                            stepFailed = true;
                            break;
                        }
                    }
                    
                    // In brute-force mode, neighbours are tested as they are expanded and the path
                    // is not tested again, so this recursion goes at most one level deep.
                    if (stepFailed)
                    {
                        // not resolved, retry with different requirements
                        return ResolverPreconditions(order, staffMember, orderChain, true);
                    }
                }

                // we have found order for the conditions
                for (int i = 0; i < path.Length; i++)
                {
                    orderChain.Add(path[i]);
                }

                return true;
            }

            for (int j = 0; j < carrieableItemChangingOrders.Count; j++)
            {
                Interaction neighbourActivity = carrieableItemChangingOrders[j].testActivity;
                // only search the order if it changes an option we are looking for and if not already used
                if (activity.preCarrieableItemType.Contains(neighbourActivity.postCarrieableItemType) &&
                    !usedInteractionTypes.Contains(neighbourActivity.GetType()) &&
                    !searchedOrders.Contains(carrieableItemChangingOrders[j]) &&
                    !neighbourActivity.requireExcplicitRequest &&
                    !ordersInProcess.Contains(carrieableItemChangingOrders[j]))
                {
                    // Normal mode queues every matching neighbour untested; brute-force mode
                    // queues only those whose Test passes.
                    if (!bruteForce || neighbourActivity.Test(staffMember, true))
                    {
                        ordersToSearch.Add(carrieableItemChangingOrders[j]);
                        usedInteractionTypes.Add(neighbourActivity.GetType());
                        carrieableItemChangingOrders[j].parent = currentOrder;
                        carrieableItemChangingOrders[j].cost = currentOrder.cost + 1;
                    }
                }
            }
        }

        // no path has been found
        return false;
    }

    /// <summary>
    /// Follows parent links from the found order up to the root, which has a null parent and is
    /// left out. The result therefore starts with the step to do first.
    /// </summary>
    private Order[] RetracePath(Order order)
    {
        List<Order> path = new List<Order>();
        Order current = order;

        // exclude the root order
        while (current.parent != null)
        {
            path.Add(current);
            current = current.parent;
        }

        return path.ToArray();
    }

    /// <summary>
    /// Returns the first item-changing order that produces itemType, is not in process and passes
    /// Test for this staff member.
    /// </summary>
    public Order RequestOrder(CarrieableItemType itemType, StaffMember staffMember)
    {
        for (int i = 0; i < carrieableItemChangingOrders.Count; i++)
        {
            if (carrieableItemChangingOrders[i].GetActivity().postCarrieableItemType == itemType
                && !ordersInProcess.Contains(carrieableItemChangingOrders[i])
                && carrieableItemChangingOrders[i].GetActivity().Test(staffMember))
            {
                return carrieableItemChangingOrders[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Uses straight-line distance. On ties the earlier order is kept, and null is returned when
    /// the type is unknown or all its orders are in process.
    /// </summary>
    public Order GetClosestOrder(Type type, StaffMember staffMember)
    {
        if (!orders.ContainsKey(type))
        {
            return null;
        }

        float shortestDistance = float.MaxValue;
        Order closestOrder = null;

        for (int i = 0; i < orders[type].Count; i++)
        {
            float distance = Vector3.Distance(orders[type][i].position, staffMember.transform.position);
            if (!ordersInProcess.Contains(orders[type][i]) && distance < shortestDistance)
            {
                shortestDistance = distance;
                closestOrder = orders[type][i];
            }
        }

        return closestOrder;
    }

    public void AddOrder(Order order)
    {
        if (!orders.ContainsKey(order.GetOrderType()))
        {
            orders.Add(order.GetOrderType(), new List<Order>());
        }

        // Only orders that leave an item in hand can serve as steps in a precondition chain.
        bool endsEmptyHanded = order.GetActivity().postCarrieableItemType == CarrieableItemType.None;
        if (!endsEmptyHanded)
            carrieableItemChangingOrders.Add(order);

        orders[order.GetOrderType()].Add(order);
    }

    public void RemoveOrder(Order order)
    {
        // The order's type must already have a list from AddOrder, or the dictionary lookup
        // throws.
        orders[order.GetOrderType()].Remove(order);
        if (ordersInProcess.Contains(order))
        {
            ordersInProcess.Remove(order);
        }

        if (carrieableItemChangingOrders.Contains(order))
        {
            carrieableItemChangingOrders.Remove(order);
        }

        if (Refresh != null)
        {
            Refresh();
        }
    }

    public List<Order> GetDeliverFoodOrders()
    {
        // Returns the stored list itself, and throws if no DeliverFood order was ever added.
        return orders[typeof(DeliverFood)];
    }

    public bool OrderIsInProcess(Order order)
    {
        return ordersInProcess.Contains(order);
    }

    public bool OrderIsAvailable(Order order)
    {
        // Counts as available while the order is registered, even if a worker has claimed it.
        return orders[order.GetOrderType()].Contains(order);
    }

    public bool OrderIsAvailable(Type activityType)
    {
        if (!orders.ContainsKey(activityType))
        {
            return false;
        }

        bool isAvailable = false;
        for (int i = 0; i < orders[activityType].Count; i++)
        {
            if (!ordersInProcess.Contains(orders[activityType][i]))
            {
                isAvailable = true;
                break;
            }
        }

        return isAvailable;
    }
}
