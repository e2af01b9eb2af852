/*
 * An order where a staff member with an empty plate walks to a pan and takes its cooked steak. On
 * arrival, the pan is reset so it offers its start orders again. The carried plate becomes a steak
 * dish, and the carrier records the new type.
 */
using UnityEngine;

public class CollectSteak : Interaction
{
    Pan pan;

    public CollectSteak(Pan pan)
    {
        this.pan = pan;

        preCarrieableItemType.Add(CarrieableItemType.Plate.Empty);
        postCarrieableItemType = CarrieableItemType.Plate.Food.Steak;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, pan.transform.position) == null)
        {
            return false;
        }

        return true;
    }

    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(pan.transform.position);
        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if(staffMember.agent.HasReachedDestination)
        {
            Collect();
            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    void Collect()
    {
        // The pan is reset before the plate changes. The casts below assume the carried item is a
        // Plate, which the empty-plate precondition requires.
        pan.ResetSteak();
        ((Plate)staffMember.plateCarrier.item).ChangeState(PlateState.Food);
        ((Plate)staffMember.plateCarrier.item).SetFoodType(Dish.Steak);
        staffMember.plateCarrier.type = CarrieableItemType.Plate.Food.Steak;
    }

    protected override void Cancelation()
    {
    }
}
