/*
 * Sends a staff member carrying a dough plate to load it into a furnace. The walk is polled on
 * each call, and on arrival the plate is handed over and the carrier ends empty-handed. Furnace
 * offers this order while it is empty and again after each plate is taken out.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class PutDoughInOven : Interaction
{
    public Furnace furnace;

    public PutDoughInOven(Furnace furnace)
    {
        this.furnace = furnace;
        requireExcplicitRequest = true;

        preCarrieableItemType.Add(CarrieableItemType.Plate.Dough);
        postCarrieableItemType = CarrieableItemType.None;
    }
    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, furnace.transform.position) == null)
        {
            return false;
        }
        return true;
    }
    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(furnace.transform.position);
        return true;
    }
    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            PutPlateInFurnace();
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }

    private bool PutPlateInFurnace()
    {
        // The result of the furnace's PutDownPlate goes straight into the carrier's PutPlateDown.
        staffMember.plateCarrier.PutPlateDown(furnace.PutDownPlate((Plate)staffMember.plateCarrier.item));
        return true;
    }

    protected override void Cancelation()
    {

    }
}
