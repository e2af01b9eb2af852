/*
 * An order where a staff member holding an empty plate walks to a pan of cooked chicken and plates
 * it. On arrival, ResetSteak clears the pan and offers its start orders again. The carried plate
 * then becomes a chicken dish, and the carrier's type is updated so later orders see a food plate.
 */
using UnityEngine;

public class CollectChicken : Interaction
{
    Pan pan;

    public CollectChicken(Pan pan)
    {
        this.pan = pan;

        preCarrieableItemType.Add(CarrieableItemType.Plate.Empty);
        postCarrieableItemType = CarrieableItemType.Plate.Food.Chicken;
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
        if (staffMember.agent.HasReachedDestination)
        {
            Collect();
            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    void Collect()
    {
        // The casts below depend on the empty-plate precondition, because the carried item is
        // assumed to be a Plate.
        pan.ResetSteak();
        ((Plate)staffMember.plateCarrier.item).ChangeState(PlateState.Food);
        ((Plate)staffMember.plateCarrier.item).SetFoodType(Dish.Chicken);
        staffMember.plateCarrier.type = CarrieableItemType.Plate.Food.Chicken;
    }

    protected override void Cancelation()
    {
    }

}
