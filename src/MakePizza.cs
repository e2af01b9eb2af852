/*
 * Sends a staff member carrying cut tomato on a board to top a dough plate on a counter. On
 * arrival the plate turns RawPizza, the board is cleared, and the carrier is left holding an empty
 * cutting board.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class MakePizza : Interaction
{
    Counter counter;
    Plate plate;

    public MakePizza(Counter counter, Plate plate)
    {
        this.counter = counter;
        this.plate = plate;

        preCarrieableItemType.Add(CarrieableItemType.Ingredients.CutTomatoe);
        postCarrieableItemType = CarrieableItemType.Other.CuttingBoard;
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
            plate.ChangeState(PlateState.RawPizza);
            staffMember.plateCarrier.item.GetComponent<Board>().Clear();
            // Goes through the counter so that GetPlate is offered again for the new state;
            // nothing happens there if the counter holds no plate.
            counter.ChangePlateState(PlateState.RawPizza);
            staffMember.plateCarrier.type = postCarrieableItemType;
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }
    protected override void Cancelation()
    {

    }
}
