/*
 * Sends a staff member carrying flour to a dough mixer. On arrival the mixer starts mixing and the
 * flour item is destroyed, leaving the carrier empty-handed.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class UseMixer : Interaction
{
    DoughMixer mixer;
    public UseMixer(DoughMixer mixer)
    {
        this.mixer = mixer;
        requireExcplicitRequest = true;
        preCarrieableItemType.Add(CarrieableItemType.Ingredients.Flour);
        postCarrieableItemType = CarrieableItemType.None;
    }
    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, mixer.transform.position) == null)
        {
            return false;
        }
        return true;
    }
    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(mixer.transform.position);
        return true;
    }
    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            // Mixing starts before the flour is destroyed, and the task finishes in the same call.
            StartMixer();
            staffMember.plateCarrier.DestroyItem();
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }
    void StartMixer()
    {
        mixer.StartMixing();
    }
    protected override void Cancelation()
    {

    }
}
