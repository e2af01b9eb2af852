/*
 * An order that has a staff member carrying wine walk to a pan and pour it in. On arrival,
 * Pan.AddWine starts the pan's cooking timer and the carried wine item is destroyed.
 */
using UnityEngine;

public class AddWine : Interaction
{
    Pan pan;

    public AddWine(Pan pan)
    {
        this.pan = pan;
        // The wine is used up, so the order leaves the carrier holding nothing.
        preCarrieableItemType.Add(CarrieableItemType.Ingredients.Wine);
        postCarrieableItemType = CarrieableItemType.None;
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
            pan.AddWine();
            staffMember.plateCarrier.DestroyItem();
            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {
    }
}
