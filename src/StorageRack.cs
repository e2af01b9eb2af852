/*
 * Shelf for ingredients. Awake lays out a 3D grid of slots from start, spacing and count, and
 * AddItem places a copy of an ingredient into the first free slot. On destruction, the rack
 * unregisters from StorageManager, subtracts its stored ingredients from the inventory, and
 * destroys them. Saving keeps only the list of ingredient types the rack refuses.
 */
using System.Collections.Generic;
using UnityEngine;

public class StorageRack : MonoBehaviour, ISaveable
{
    public List<ShelfSpace> shelfSpaces = new List<ShelfSpace>();
    public List<IngredientType> disabledIngredients = new List<IngredientType>();
    public Vector3 start;
    public Vector3 spacing;
    public Vector3Int count;
    public int availableSpots;

    /// <summary>
    /// Slots are added with x varying fastest, then z, then y. For count (2,1,3), slot index = j·2
    /// + i with h = 0, giving 6 slots. Free slots are searched in this order, so the h = 0 level
    /// fills first.
    /// </summary>
    private void Awake()
    {
        for (int h = 0; h < count.y; h++)
        {
            for (int j = 0; j < count.z; j++)
            {
                for (int i = 0; i < count.x; i++)
                {
                    Vector3 localPos = start + new Vector3(i * spacing.x, h * spacing.y, j * spacing.z);
                    shelfSpaces.Add(new ShelfSpace(localPos, false));
                }
            }
        }
    }

    public bool AddItem(Ingredient ingredient)
    {
        // A disabled type is refused before any slot is used.
        if (disabledIngredients.Contains(ingredient.ingredientType))
            return false;

        ShelfSpace emptySpot = GetEmptyShelf();

        if (emptySpot != null)
        {
            GameObject item = Instantiate(ingredient.gameObject);

            item.GetComponent<Ingredient>().space = emptySpot;
            // The copy is turned about its Z axis by the rack's Y angle. It is then placed at the
            // slot's local position mapped to world space and parented with its world pose kept.
            item.transform.rotation *= Quaternion.Euler(0, 0, transform.eulerAngles.y);
            item.transform.position = transform.localToWorldMatrix.MultiplyPoint(emptySpot.position);
            item.transform.SetParent(transform, true);
            Singleton<ObjectManager>.Instance.MoveObjectToLayer(item);


            // Marking the slot occupied is what stops GetEmptyShelf from handing the same slot out
            // again.
            emptySpot.occupied = true;
            emptySpot.item = item;

            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns the first unoccupied slot in creation order, or null when all are taken.
    /// </summary>
    public ShelfSpace GetEmptyShelf()
    {
        for (int i = 0; i < shelfSpaces.Count; i++)
        {
            if (!shelfSpaces[i].occupied)
            {
                return shelfSpaces[i];
            }
        }

        return null;
    }
    private void OnDestroy()
    {
        // StorageManager may already be gone, so each use checks for it. Inventory counts are only
        // lowered while it exists.
        if (Singleton<StorageManager>.Instance != null)
            Singleton<StorageManager>.Instance.shelfs.Remove(this);

        for (int i = 0; i < shelfSpaces.Count; i++)
        {
            if (shelfSpaces[i].item != null && Singleton<StorageManager>.Instance != null)
            {
                Singleton<StorageManager>.Instance.ingredientInventory[shelfSpaces[i].item.GetComponent<Ingredient>().ingredientType]--;
                Destroy(shelfSpaces[i].item);
            }

        }
    }

    public void Save(GameDataWriter writer)
    {
        // Format: the count, then each type as an int. Load reads the same layout back.
        writer.Write(disabledIngredients.Count);
        for (int i = 0; i < disabledIngredients.Count; i++)
        {
            writer.Write((int)disabledIngredients[i]);
        }
    }


    public void Load(GameDataReader reader)
    {
        // Loaded types are appended to disabledIngredients rather than replacing its contents.
        int lenght = reader.ReadInt();
        for (int i = 0; i < lenght; i++)
        {
            disabledIngredients.Add((IngredientType)reader.ReadInt());
        }
    }
    /// <summary>
    /// Draws a cube at start, and another at each slot position computed the same way as in Awake,
    /// so the layout is visible in the editor.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawCube(transform.localToWorldMatrix.MultiplyPoint(start), Vector3.one * 0.1f);

        for (int x = 0; x < count.x; x++)
        {
            for (int h = 0; h < count.y; h++)
            {
                for (int j = 0; j < count.z; j++)
                {
                    Vector3 localPos = start + new Vector3(x * spacing.x, h * spacing.y, j * spacing.z);
                    Vector3 pos = transform.localToWorldMatrix.MultiplyPoint(localPos);
                    Gizmos.DrawCube(pos, Vector3.one * 0.1f);
                }
            }
        }
    }
}
