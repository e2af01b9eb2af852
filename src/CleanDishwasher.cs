/*
 * Sends an empty-handed staff member to an open dishwasher to take out its contents, and they
 * leave carrying a spawned CleanDishes object that holds them. IsValid is checked first,
 * Initialisation sets the route, and Execution is polled until the agent arrives.
 */
using UnityEngine.PlayerLoop;
using UnityEngine;

public class CleanDishwasher : Interaction
{
    DishWasher dishWasher;
    Cabinet cabinet;
    DishWasherContents contents;
    int glasses;
    public CleanDishwasher(DishWasher dishWasher)
    {
        this.dishWasher = dishWasher;
        preCarrieableItemType.Add(CarrieableItemType.None);
        postCarrieableItemType = CarrieableItemType.CleanDishes;
    }
    protected override bool IsValid(AIBase staffMember)
    {
        if (!dishWasher.isOpen)
        {
            return false;
        }
        if (Pathfinding.FindPath(staffMember.transform.position, dishWasher.transform.position) == null)
        {
            return false;
        }

        if (Singleton<StorageManager>.Instance.cabinets.Count == 0)
        {
            return false;
        }

        return true;
    }
    protected override bool Initialisation()
    {
        staffMember.agent.SetDestination(dishWasher.transform.position);
        return true;
    }
    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            // The contents are taken before CleanDishwasher is called and are handed to the new
            // object a few lines below.
            contents = dishWasher.Clean();

            // The dishes spawn at the carrier's plate pivot and are parented to it, so they move
            // with the staff member. The carrier's item and type are then set, so that later
            // orders whose pre-type is CleanDishes match.
            GameObject dishes = GameObject.Instantiate(Singleton<ObjectSpawner>.Instance.CleanDishes, staffMember.plateCarrier.platePivot.position, staffMember.plateCarrier.platePivot.rotation);
            dishes.transform.parent = staffMember.plateCarrier.platePivot;
            staffMember.plateCarrier.item = dishes.GetComponent<CleanDishes>();

            // Same animator flag that ReturnCuttingBoard turns off.
            staffMember.anim.SetBool("HasFood", true);
            dishes.GetComponent<CleanDishes>().dishes = contents;

            dishWasher.CleanDishwasher();
            staffMember.plateCarrier.type = CarrieableItemType.CleanDishes;
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }
    protected override void Cancelation()
    {

    }
}
