/*
 * Base for recipes. A subclass supplies the order chain for a staff member. GetOrders locks the
 * recipe to the first staff member who receives orders, until that member's searchOrder event
 * calls ReleaseRecipy. When the last order is of the final type, its completion marks the recipe
 * finished and removes it from FoodOrderManager. ReturnTimeBlockingOrder holds back a repeat of
 * the same order type until a cooldown after its previous finish has passed.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public abstract class RecipeBase
{
    public System.Collections.Generic.List<KitchenEquipment> requiredEquipment = new System.Collections.Generic.List<KitchenEquipment>();

    public Dish dish {get; protected set;}

    public bool finished { get; private set; }
    protected Type finalOrderType;

    Order FinalOrder;

    /// <summary>
    /// Maps an activity type to the Time.time when an order of that type last finished.
    /// </summary>
    Dictionary<Type, float> timeBlockingOrders = new Dictionary<Type, float>();


    public float additionTime;
    public float cookingTime;
    public bool cookingTimeSubmited;

    public abstract Order[] FindOrder(StaffMember staffMember);

    StaffMember currentStaffMember;

    Order currentTimeBlockingOrder;

    public Order[] GetOrders(StaffMember staffMember)
    {
        // Returns null while another staff member holds the recipe or once it has finished.
        if((currentStaffMember != null && currentStaffMember != staffMember) || finished)
        {
            return null;
        }

        Order[] orders = FindOrder(staffMember);
        
        if (orders != null)
        {
            staffMember.searchOrder += ReleaseRecipy;
            currentStaffMember = staffMember;

            if (orders[orders.Length - 1].testActivity.GetType() == finalOrderType)
            {
                // Only the latest final order stays subscribed, so an earlier one can't finish the
                // recipe.
                if (FinalOrder != null)
                {
                    FinalOrder.Finish -= Finish; 
                }
                FinalOrder = orders[orders.Length - 1];
                FinalOrder.Finish += Finish;
            }


        }

        return orders;
    }

    void ReleaseRecipy()
    {
        currentStaffMember.searchOrder -= ReleaseRecipy;
        currentStaffMember = null;
        // Dropping the subscription means a blocking order that never completed sets no cooldown.
        if(currentTimeBlockingOrder != null)
        {
            currentTimeBlockingOrder.Finish -= TimeBlockingOrderFinished;
            currentTimeBlockingOrder = null;
        }

    }

    void OrderInitialized()
    {
    }

    protected Order[] ReturnTimeBlockingOrder(Order[] orders, float blockingTime)
    {
        if(orders == null || orders.Length == 0)
        {
            return null;
        }

        Order currentOrder = orders[orders.Length - 1];
        // With a blocking time of 5 and the last finish at t = 10, a request at t = 13 gets null
        // and one after t = 15 gets the orders.
        if (timeBlockingOrders.ContainsKey(currentOrder.testActivity.GetType()) && Time.time - timeBlockingOrders[currentOrder.testActivity.GetType()] < blockingTime)
        {
            return null;
        }
        else
        {
            
            currentTimeBlockingOrder = currentOrder;
            currentBlockingTime = blockingTime;
            currentTimeBlockingOrder.Finish += TimeBlockingOrderFinished;
            return orders;
        }
    }

    float currentBlockingTime;

    void TimeBlockingOrderFinished()
    {

        currentTimeBlockingOrder.Finish -= TimeBlockingOrderFinished;
        if (!timeBlockingOrders.ContainsKey(currentTimeBlockingOrder.testActivity.GetType()))
        {
            timeBlockingOrders.Add(currentTimeBlockingOrder.testActivity.GetType(), Time.time);
        }
        else
        {
            timeBlockingOrders[currentTimeBlockingOrder.testActivity.GetType()] = Time.time;
        }

        currentTimeBlockingOrder = null;
    }

    void Finish()
    {
        // Unsubscribing at the end leaves no handler on the final order after the recipe is
        // removed.
        finished = true;
        Singleton<FoodOrderManager>.Instance.RemoveRecipe(this);
        FinalOrder.Finish -= Finish;
    }
}
