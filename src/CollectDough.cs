/*
 * An order where a staff member with an empty plate collects finished dough from a mixer. The
 * plate's quality comes from the mixer's slider. TakeDough then resets the mixer and offers a new
 * mixing order.
 */
using UnityEngine;

public class CollectDough : Interaction
{
    DoughMixer mixer;
    Plate plate;

    public CollectDough(DoughMixer mixer)
    {
        this.mixer = mixer;

        preCarrieableItemType.Add(CarrieableItemType.Plate.Empty);
        postCarrieableItemType = CarrieableItemType.Plate.Dough;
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
            Collect();
            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    private void Collect()
    {
        ((Plate)staffMember.plateCarrier.item).ChangeState(PlateState.Dough);
        ((Plate)staffMember.plateCarrier.item).foodQuallity = mixer.data.sliderValue / 2f;
        // Quality is half the slider value, so the default slider of 0.5 gives 0.25. The carrier
        // type is set so that orders matching dough accept the plate.
        staffMember.plateCarrier.type = CarrieableItemType.Plate.Dough;
        mixer.TakeDough();
    }

    protected override void Cancelation()
    {

    }
}
