/*
 * Chooses a cook's next order by testing sources in a fixed priority and returning the first that
 * yields. Ingredient orders come first, then returning a held cutting board, running a full
 * dishwasher, shelving clean dishes and parking a carried plate that holds something. After that
 * it restarts the dishwasher when empty plates or glasses are missing, empties the fryer and takes
 * food or bread out of the furnace. Putting a pan on the stove is the final fallback. The fryer
 * and bread branches add the last order of a PutPizzaOnCounter chain, so one trip also ends at the
 * counter.
 */
using UnityEngine;

public class Cooking : BehaviourBlock
{
    public override Order[] ReturnOrder(StaffMember staffMember)
    {
        Order[] order = null;

        //If Ingredients needed (done automatically)
        order = Singleton<FoodOrderManager>.Instance.GetOrder(staffMember);
        if (order != null)
        {
            return order;
        }

        if (staffMember.plateCarrier.item != null && staffMember.plateCarrier.item.GetComponent<Board>() != null)
        {
            order = Singleton<OrderManager>.Instance.RequestOrder(typeof(ReturnCuttingBoard), staffMember);
            if (order != null)
                return order;
        }

        //Dishwasher task
        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(TurnOnDishWasher), staffMember);
        if(order != null)
        {
            // The dishwasher is read from the chain's last order, whose activity is the
            // TurnOnDishWasher step.
            DishWasher dishWasher = ((TurnOnDishWasher)order[order.Length-1].GetActivity()).dishWasher;
            // The dishwasher starts here only when it is full. For example, with capacity 8 and 5
            // items loaded this is skipped, and the later plate and glass checks may still start
            // it.
            if(dishWasher.numItemsInDishwasher == dishWasher.capacity)
            {
                return order;
            }
        }

        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(PutDishesInCabinet), staffMember, true);
        if(order != null)
            return order;

        // Only a plate in hand is parked (None: no plate), else empty plates are shuffled between counters.
        if(staffMember.plateCarrier.GetPlateState() != PlateState.Empty && staffMember.plateCarrier.GetPlateState() != PlateState.None)
        {
            order = Singleton<OrderManager>.Instance.RequestOrder(typeof(PutPizzaOnCounter), staffMember);
            if(order != null)
                return order;
        }

        // When no empty plate is found, the dishwasher is started only if it contains plates.
        if (Singleton<KitchenManager>.Instance.GetPlate(PlateState.Empty, 0) == null)
        {
            order = Singleton<OrderManager>.Instance.RequestOrder(typeof(TurnOnDishWasher), staffMember);
            if(order != null && ((TurnOnDishWasher)order[order.Length-1].GetActivity()).dishWasher.GetContents().plates > 0)
            {
                return order;
            }
        }
        // When no GetGlass order can be produced, the dishwasher is started only if it contains
        // glasses.
        if (Singleton<OrderManager>.Instance.RequestOrder(typeof(GetGlass), staffMember) == null)
        {
            order = Singleton<OrderManager>.Instance.RequestOrder(typeof(TurnOnDishWasher), staffMember);
            if (order != null && ((TurnOnDishWasher)order[order.Length-1].GetActivity()).dishWasher.GetContents().glasses > 0)
            {
                return order;
            }
        }


        //If fryer is ready serve food, otherwise put food in fryer
        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(EmptyFryer), staffMember, true);


        if (order != null)
        {
            Order[] pizzaOrder = Singleton<OrderManager>.Instance.RequestOrder(typeof(PutPizzaOnCounter), staffMember);
            bool hasPizzaPut = false;
            if (pizzaOrder != null)
            {
                // Checks whether the fryer chain already contains the counter drop. If it does
                // not, a copy one element longer gets it appended; for example, a 2-order fryer
                // chain becomes 3 orders with the counter drop last.
                for( int i = 0; i < order.Length; i++)
                {
                    if (order[i]== pizzaOrder[pizzaOrder.Length-1])
                    {
                        hasPizzaPut = true;
                    }
                }
                // If the drop is already in the chain, or no counter order exists, the fryer chain
                // is not returned and control falls through to the furnace checks.
                if (!hasPizzaPut)
                {
                    Order[] newOrder = new Order[order.Length+1];
                    System.Array.Copy(order, newOrder, order.Length);
                    newOrder[newOrder.Length - 1] = pizzaOrder[pizzaOrder.Length - 1];
                    return newOrder;
                }
            }
        }

        //If food in furance (oven) and staffMember does not hold food place item on counter
        Order foodOrder = Singleton<KitchenManager>.Instance.GetPlate(PlateState.Food, typeof(Furnace), staffMember);
        if (foodOrder != null)
        {
            return new Order[] { foodOrder };
        }

        //If bread in furance (oven) and staffmember does not hold food, place item on counter
        Order breadOrder = Singleton<KitchenManager>.Instance.GetPlate(PlateState.BurgerBread, typeof(Furnace), staffMember);
        if(breadOrder != null)
        {
            // Bread is taken out only when a counter spot is also available, as two orders: take
            // the bread, then place it. Otherwise control falls through to the pan.
            Order[] newBreadOrder = new Order[2];
            Order[] pizzaOrder = Singleton<OrderManager>.Instance.RequestOrder(typeof(PutPizzaOnCounter), staffMember);
            if (pizzaOrder != null)
            {
                newBreadOrder[0] = breadOrder;
                newBreadOrder[1] = pizzaOrder[pizzaOrder.Length-1];
                return newBreadOrder;
            }
        }


        return Singleton<OrderManager>.Instance.RequestOrder(typeof(PutPanOnStove), staffMember, true);
    }
}
