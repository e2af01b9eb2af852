/*
 * Walks a staff member to an ingredient, puts it in their hand and frees the shelf slot it sat on.
 * Initialisation reserves one unit of the ingredient type's inventory and Cancelation gives it
 * back, so the count tracks ingredients that no errand has claimed yet.
 */
using UnityEngine;

public class GetIngredient : Interaction
{
    public PlateHolder holder { get; private set; }
    public CarrieableItem ingredient;
    public ShelfSpace shelfSpace;
    IngredientType ingredientType;
    public GetIngredient(CarrieableItem ingredient, ShelfSpace shelfSpace, IngredientType type)
    {
        ingredientType = type;
        this.ingredient = ingredient;
        preCarrieableItemType.Add(CarrieableItemType.None);
        // The carried type is the ingredient enum value offset by 30; for example, a value of 2
        // gives 32.
        postCarrieableItemType = (int)type + 30;

        this.shelfSpace = shelfSpace;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        return Pathfinding.FindPath(staffMember.transform.position, ingredient.transform.position) != null;
    }

    protected override bool Initialisation()
    {
        // This runs once per started errand. A cancelled errand restores the unit in Cancelation,
        // while a finished one leaves the count reduced.
        StorageManager.Instance.ingredientInventory[ingredientType]--;

        return staffMember.agent.SetDestination(ingredient.transform.position);
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            // Put item in staff hand
            staffMember.plateCarrier.PickUpPlate(ingredient);
            ingredient.transform.localPosition = new Vector3(-0.0008f, -0.00082f, -0.00145f);
            ingredient.transform.localEulerAngles = new Vector3(-81.437f, -0.216f, -67.72401f);

            staffMember.plateCarrier.type = postCarrieableItemType;

            // A null shelfSpace is allowed and just skips freeing a slot.
            if (shelfSpace != null)
            {
                shelfSpace.item = null;
                shelfSpace.occupied = false;
            }

            return ExecutionStatus.Finished;
        }

        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {
        StorageManager.Instance.ingredientInventory[ingredientType]++;
    }
}
