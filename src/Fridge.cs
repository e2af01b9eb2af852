/*
 * Keeps ingredient copies as child objects of the fridge and holds a list of ingredient types the
 * fridge refuses. When the fridge is destroyed, each held ingredient is taken back out of the
 * storage inventory count. Only the refused-type list is saved and loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Fridge : MonoBehaviour, ISaveable
{

    public GameObject steakPrefab;
    public List<IngredientType> disabledIngredients = new List<IngredientType>();
    /// <summary>
    /// Compared against transform.childCount, so any child of the fridge takes a slot, not only
    /// ingredients.
    /// </summary>
    public const float Capacity = 10;
    /// <summary>
    /// Returns false without changes when the type is refused or ten children are present;
    /// otherwise places a copy at the fridge position, parents it, and sets its layer for the
    /// fridge's floor. The passed ingredient itself is not moved.
    /// </summary>
    public bool AddIngredient(Ingredient ingredient)
    {
        if (disabledIngredients.Contains(ingredient.ingredientType)) return false;
        if (transform.childCount >= Capacity) return false;
        GameObject ingredientObj = Instantiate(ingredient.gameObject, transform.position, Quaternion.identity);
        ingredientObj.transform.parent = transform;
        Singleton<ObjectManager>.Instance.MoveObjectToLayer(ingredientObj);

        return true;
    }

    private void OnDestroy()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Each child must carry an Ingredient component, and its type must already be a key in
            // ingredientInventory.
            if(Singleton<StorageManager>.Instance != null)
                Singleton<StorageManager>.Instance.ingredientInventory[transform.GetChild(i).GetComponent<Ingredient>().ingredientType]--;
        }
    }

    public void Save(GameDataWriter writer)
    {
        writer.Write(disabledIngredients.Count);
        for (int i = 0; i < disabledIngredients.Count; i++)
        {
            writer.Write((int)disabledIngredients[i]);
        }
    }

    public void Load(GameDataReader reader)
    {
        // Entries are appended to the existing list, which is not cleared first.
        int count = reader.ReadInt();
        for (int i = 0; i < count; i++)
        {
            disabledIngredients.Add((IngredientType)reader.ReadInt());
        }
    }
}
