/*
 * Sends a staff member holding an empty plate to collect cooked food from a fryer basket. On
 * arrival the basket is emptied, which offers its start-frying orders again, and the plate becomes
 * Food of the fried dish.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class EmptyFryer : Interaction
{
    Basket basket;
    Dish dish;
    public EmptyFryer(Basket basket, Dish dish)
    {
        this.basket = basket;
        this.dish = dish;

        preCarrieableItemType.Add(CarrieableItemType.Plate.Empty);
        // The carried type is found by adding 100 to the dish value, so the CarrieableItemType
        // Plate.Food codes must keep each plated dish exactly 100 above its Dish value.
        postCarrieableItemType = (int)dish + 100;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, basket.transform.position) == null)
        {
            return false;
        }
        return true;
    }
    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(basket.transform.position);
        return true;
    }
    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            basket.EmptyBasket();
            Plate plate = (Plate)staffMember.plateCarrier.item;
            // A fixed quality of 0.5 replaces any earlier value.
            plate.foodQuallity = 0.5f;
            plate.ChangeState(PlateState.Food);
            plate.SetFoodType(dish);
            // The carrier takes on the dish's plated type, so orders keyed on that food type can
            // match next.
            staffMember.plateCarrier.type = postCarrieableItemType;
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }
    protected override void Cancelation()
    {

    }
}
