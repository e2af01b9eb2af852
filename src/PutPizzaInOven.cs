/*
 * Sends a staff member carrying a raw pizza plate to load it into a furnace. It mirrors
 * PutDoughInOven except for the accepted plate type, and the carrier ends empty-handed. Furnace
 * offers both orders while it is empty.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class PutPizzaInOven : Interaction
{
    public Furnace furnace;

    public PutPizzaInOven(Furnace furnace)
    {
        this.furnace = furnace;
        requireExcplicitRequest = true;

        preCarrieableItemType.Add(CarrieableItemType.Plate.RawPizza);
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
        // Polled until the agent arrives; returning InProcess keeps the task running.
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
