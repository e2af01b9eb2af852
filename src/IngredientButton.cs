/*
 * Shop button that adds or removes one unit of an ingredient in the pending order kept by the
 * storage manager. It shows the ordered count and hides the ingredient row at zero. Add reuses the
 * base check, which flips the card with a capacity message when blocked. It starts the delivery
 * timer only when this is the first unit in an otherwise empty order. Steak and chicken count
 * against fridge capacity, and every other ingredient against 18 per shelf.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngredientButton : ShopButton
{
    public IngredientType type;
    public Text text;
    public Transform ingredientsObject;

    public override void Start()
    {
        base.Start();
        text.text = StorageManager.Instance.ingredientOrder[type].ToString();
        if (StorageManager.Instance.ingredientOrder[type] > 0)
        {
            ingredientsObject.gameObject.SetActive(true);
        }
        else
        {
            ingredientsObject.gameObject.SetActive(false);
        }
    }

    public override void Add()
    {
        // Base Add only flips the card when blocked and does not stop this method, hence the
        // second check.
        base.Add();
        if (CantAdd())
        {
            return;
        }
        bool wasZero = true;
        // Must scan before ChangeIngredients, since afterwards this type's count is already above
        // zero.
        foreach (var item in StorageManager.Instance.ingredientOrder)
        {
            if(item.Value > 0)
            {
                wasZero = false;
            }
        }
        StorageManager.Instance.ChangeIngredients(type, 1);
        text.text = StorageManager.Instance.ingredientOrder[type].ToString();
        if(StorageManager.Instance.ingredientOrder[type] == 1)
        {
            ingredientsObject.gameObject.SetActive(true);
            // Moving the row to the last sibling places the newly ordered ingredient after its
            // siblings.
            ingredientsObject.SetAsLastSibling();
        }
        if (wasZero)
        {
            StorageManager.Instance.StartIngredientDeliveryTimer();
        }
    }

    public void Remove()
    {
        if (StorageManager.Instance.ingredientOrder[type] == 0)
        {
            return;
        }
        StorageManager.Instance.ChangeIngredients(type, -1);
        text.text = StorageManager.Instance.ingredientOrder[type].ToString();
        if (StorageManager.Instance.ingredientOrder[type] == 0)
        {
            ingredientsObject.gameObject.SetActive(false);
        }
    }

    public override bool CantAdd()
    {
        // Steak and chicken, stocked and ordered, share a cap of ten per fridge. Two fridges allow 20.
        if(type == IngredientType.Chicken || type == IngredientType.Steak)
        {
            return StorageManager.Instance.ingredientInventory[IngredientType.Steak] + StorageManager.Instance.ingredientInventory[IngredientType.Chicken] +
                StorageManager.Instance.ingredientOrder[IngredientType.Steak] + StorageManager.Instance.ingredientOrder[IngredientType.Chicken] >= KitchenManager.Instance.fridges.Count * Fridge.Capacity;
        }
        // Other ingredients are blocked once ingredientsAmount reaches 18 per shelf, so two
        // shelves cap at 36.
        return ((type == IngredientType.Chicken || type == IngredientType.Steak) ||
            !(StorageManager.Instance.ingredientsAmount < StorageManager.Instance.shelfs.Count * 18));
    }

    public override string GetFlipCardText()
    {
        if(type == IngredientType.Chicken || type == IngredientType.Steak)
        {
            int meat = StorageManager.Instance.ingredientInventory[IngredientType.Steak] + StorageManager.Instance.ingredientInventory[IngredientType.Chicken] +
                StorageManager.Instance.ingredientOrder[IngredientType.Steak] + StorageManager.Instance.ingredientOrder[IngredientType.Chicken];
            return meat + " / " + (KitchenManager.Instance.fridges.Count * Fridge.Capacity).ToString();
        }
        return StorageManager.Instance.ingredientsAmount + " / " + StorageManager.Instance.shelfs.Count * 18;
    }
}
