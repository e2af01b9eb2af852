/*
 * Walks a staff member to a carryable item and puts it in their hand, recording the constructor's
 * type as what they now carry. Unlike GetIngredient it keeps no inventory or shelf bookkeeping, so
 * Cancelation has nothing to undo.
 */
using UnityEngine;

public class GetItem : Interaction
{
    public PlateHolder holder { get; private set; }
    public CarrieableItem item;
    public ShelfSpace shelfSpace;
    public GetItem(CarrieableItem item, CarrieableItemType type)
    {
        this.item = item;
        // The staff member must be empty-handed to take this order.
        preCarrieableItemType.Add(CarrieableItemType.None);
        postCarrieableItemType = type;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        return Pathfinding.FindPath(staffMember.transform.position, item.transform.position) != null;
    }

    protected override bool Initialisation()
    {
        return staffMember.agent.SetDestination(item.transform.position);
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            // Put item in staff hand
            staffMember.plateCarrier.PickUpPlate(item);
            item.transform.localPosition = new Vector3(0f, 0.00076f, -0.00112f);
            item.transform.localEulerAngles = new Vector3(9.129001f, 26.834f, -20.985f);

            // The carried type comes from the constructor, not from the item itself.
            staffMember.plateCarrier.type = postCarrieableItemType;

            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation(){}
}
