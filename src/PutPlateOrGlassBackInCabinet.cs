/*
 * Returns an unused empty plate, beer glass or wine glass from a staff member's hand to cabinet
 * storage. The order is repeatable and only checks that the cabinet is reachable. On arrival the
 * carried object is sorted by its components and counted into storage, then it is destroyed and
 * both carrying animations are switched off.
 */
using UnityEngine;

public class PutPlateOrGlassBackInCabinet : Interaction
{
    Cabinet cabinet;

    public PutPlateOrGlassBackInCabinet(Cabinet cabinet)
    {
        this.cabinet = cabinet;
        repeatable = true;
        preCarrieableItemType.Add(CarrieableItemType.Glass.Empty);
        preCarrieableItemType.Add(CarrieableItemType.WineGlass.Empty);
        preCarrieableItemType.Add(CarrieableItemType.Plate.Empty);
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
        staffMember.agent.SetDestination(cabinet.transform.position);

        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            // Return the cleaned plate / glass to the storage
            if (staffMember.plateCarrier.item.GetComponent<Glass>())
            {
                // A Glass whose glasstype is anything but wineglass counts as a beer glass. An
                // object without a Glass component falls to the else branch and is counted as a
                // plate.
                if (staffMember.plateCarrier.item.GetComponent<Glass>().glasstype == glasstypes.wineglass)
                    StorageManager.Instance.AddWineGlass(true);
                else
                    StorageManager.Instance.AddGlass(true);
            }
            else
                StorageManager.Instance.AddPlate(true);
            staffMember.plateCarrier.DestroyItem();
            staffMember.plateCarrier.type = CarrieableItemType.None;
            // Both flags are cleared because the hand may have held a plate or a glass.
            staffMember.anim.SetBool("HasFood", false);
            staffMember.anim.SetBool("HasBeer", false);
            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {
       
    }
}
