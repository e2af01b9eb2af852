/*
 * Sends a staff member carrying any plate, from empty or dirty through dough and raw pizza to each
 * cooked dish, to set it on a counter, after which the carrier holds nothing. Counter offers this
 * order while it has no plate and again whenever its plate is picked up. The counter's own
 * handling then offers GetPlate, and MakePizza for dough.
 */
using System.Collections.Generic;
using UnityEngine.PlayerLoop;
using UnityEngine;

public class PutPizzaOnCounter : Interaction
{
    Counter counter;
    bool excecutionStopped;

    public PutPizzaOnCounter(Counter counter)
    {
        this.counter = counter;

        // A new set replaces the inherited one; a plate in any listed state qualifies.
        preCarrieableItemType = new HashSet<CarrieableItemType>()
        {
            CarrieableItemType.Plate.Empty,
            CarrieableItemType.Plate.Dirty,
            CarrieableItemType.Plate.Dough,
            CarrieableItemType.Plate.RawPizza,
            CarrieableItemType.Plate.BurgerBread,
            CarrieableItemType.Plate.Food.Burger,
            CarrieableItemType.Plate.Food.Fries,
            CarrieableItemType.Plate.Food.FriedChicken,
            CarrieableItemType.Plate.Food.Soup,
            CarrieableItemType.Plate.BurgerBread,
            CarrieableItemType.Plate.Food.Pizza,
            CarrieableItemType.Plate.Food.Steak,
            CarrieableItemType.Plate.Food.Bread,
            CarrieableItemType.Plate.Food.Chicken,
        };
        postCarrieableItemType = CarrieableItemType.None;
    }
    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, counter.transform.position) == null)
        {
            return false;
        }
        return true;
    }
    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(counter.transform.position);
        return true;
    }
    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            PutPlateOnCounter();
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }

    private bool PutPlateOnCounter()
    {
        // Passes the plate through Counter.PutDownPlate and hands the result to the carrier's
        // PutPlateDown.
        staffMember.plateCarrier.PutPlateDown(counter.PutDownPlate((Plate)staffMember.plateCarrier.item));
        return true;
    }

    protected override void Cancelation()
    {

    }
}
