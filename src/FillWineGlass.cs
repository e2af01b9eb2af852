/*
 * Fills a held empty wine glass from a shelf bottle and uses the bottle up. The constructor
 * records the bottle's shelf space. On arrival the glass's Beer component is reset and the carried
 * type becomes a full wine glass. One Wine is then taken from the stock count, the shelf slot is
 * freed and the bottle is destroyed.
 */
using UnityEngine;

public class FillWineGlass : Interaction
{
    Transform bottle;
    Transform beer;
    ShelfSpace shelfSpace;
    public FillWineGlass(Transform bottle)
    {
        this.bottle = bottle;
        shelfSpace = bottle.GetComponent<Ingredient>().space;
        // Requires an empty wine glass in hand and turns it into a filled wine glass.
        preCarrieableItemType.Add(CarrieableItemType.WineGlass.Empty);
        postCarrieableItemType = CarrieableItemType.WineGlass.Full;
    }

    protected override bool IsValid(AIBase staffMember)
    {
        if (Pathfinding.FindPath(staffMember.transform.position, bottle.position, true, true) == null)
        {
            return false;
        }
        return true;
    }

    protected override bool Initialisation()
    {
        beer = staffMember.plateCarrier.platePivot.GetChild(0);
        staffMember.agent.SetDestination(bottle.position);
        return true;
    }

    protected override ExecutionStatus Execution()
    {
        if (staffMember.agent.HasReachedDestination)
        {
            beer.GetComponentInChildren<Beer>().ResetConsumeable();
            staffMember.plateCarrier.type = postCarrieableItemType;

            // Each fill consumes exactly one bottle from the Wine stock count.
            Singleton<StorageManager>.Instance.ingredientInventory[IngredientType.Wine]--;

            // A bottle without a shelf space is simply destroyed with no slot to free.
            if(shelfSpace != null)
            {
                shelfSpace.item = null;
                shelfSpace.occupied = false;
            }
            Object.Destroy(bottle.gameObject);
            return ExecutionStatus.Finished;
        }
        return ExecutionStatus.InProcess;
    }

    protected override void Cancelation()
    {
    }
}
