/*
 * Sends a staff member holding a BurgerBread plate to collect the burger from a pan. Once the
 * polled walk ends, the pan's steak is reset and the plate becomes Food of type Burger, and the
 * carrier is typed as a plated burger. Only a path to the pan is required.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class MakeBurger : Interaction
{
    Pan pan;
    public MakeBurger(Pan pan)
    {
        this.pan = pan;
        requireExcplicitRequest = true;
        preCarrieableItemType.Add(CarrieableItemType.Plate.BurgerBread);
        postCarrieableItemType = CarrieableItemType.Plate.Food.Burger;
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
            pan.ResetSteak();
            Plate plate = (Plate)staffMember.plateCarrier.item;
            plate.ChangeState(PlateState.Food);
            plate.SetFoodType(Dish.Burger);
            staffMember.plateCarrier.type = postCarrieableItemType;
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }
    /// <summary>
    /// Nothing to undo here, since the pan and the plate change only on arrival.
    /// </summary>
    protected override void Cancelation()
    {

    }
}
