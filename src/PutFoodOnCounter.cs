/*
 * Sends a staff member carrying a plated burger, fried chicken, fries or soup to set it on a
 * counter, after which the carrier holds nothing.
 */
using System.Collections.Generic;
using UnityEngine.PlayerLoop;
using UnityEngine;

public class PutFoodOnCounter : Interaction
{
    Counter counter;
    bool excecutionStopped;

    public PutFoodOnCounter(Counter counter)
    {
        this.counter = counter;

        // A new set replaces the inherited one, so only these four types qualify.
        preCarrieableItemType = new HashSet<CarrieableItemType>()
        {
            CarrieableItemType.Plate.Food.Burger,
            CarrieableItemType.Plate.Food.FriedChicken,
            CarrieableItemType.Plate.Food.Fries,
            CarrieableItemType.Plate.Food.Soup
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
        // Hands the plate to the counter's PutDownPlate and passes the result to the carrier's
        // PutPlateDown.
        staffMember.plateCarrier.PutPlateDown(counter.PutDownPlate((Plate)staffMember.plateCarrier.item));
        return true;
    }

    protected override void Cancelation()
    {

    }
}
