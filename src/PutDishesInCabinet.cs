/*
 * Takes a load of clean dishes from a staff member's hand to a cabinet and turns it back into
 * stock. Each plate, glass and wine glass gets its own storage add, then the carried bundle is
 * destroyed and the hand cleared. The contents are read when the errand starts, so Initialisation
 * must run before Execution.
 */
using UnityEngine;

public class PutDishesInCabinet : Interaction
{
    Cabinet cabinet;
    DishWasherContents dishes;

    public PutDishesInCabinet(Cabinet cabinet)
    {
        this.cabinet = cabinet;
        // Repeatable, and it needs CleanDishes in hand.
        repeatable = true;
        preCarrieableItemType.Add(CarrieableItemType.CleanDishes);
        postCarrieableItemType = CarrieableItemType.None;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        // Skip when we cannot reach the cabinet
        if (Pathfinding.FindPath(staffMember.transform.position, cabinet.transform.position) == null) return false;

        return true;
    }

    protected override bool Initialisation()
    {
        // The carried item must have a CleanDishes component for this lookup to find the contents.
        dishes = staffMember.plateCarrier.item.GetComponent<CleanDishes>().dishes;
        staffMember.agent.SetDestination(cabinet.transform.position);

        return true;
    }

    protected override ExecutionStatus Execution()
    {
        // On arrival, each counted piece becomes one storage call. For example, 3 plates and 2
        // glasses give three AddPlate calls and two AddGlass calls.
        if (staffMember.agent.HasReachedDestination)
        {
            // Put the plates in the cabinet
            for (int i = 0; i < dishes.plates; i++)
            {
                StorageManager.Instance.AddPlate(true);
            }

            // Put all the glasses in the cabinet
            for (int i = 0; i < dishes.glasses; i++)
            {
                StorageManager.Instance.AddGlass(true);
            }

            for (int i = 0; i < dishes.wineGlasses; i++)
            {
                StorageManager.Instance.AddWineGlass(true);
            }

            staffMember.plateCarrier.DestroyItem();
            staffMember.plateCarrier.type = CarrieableItemType.None;
            staffMember.anim.SetBool("HasFood", false);
            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {
        
    }
}
