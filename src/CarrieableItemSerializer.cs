/*
 * Saves and restores the carriable items parented under an ItemCarrier, matching each one to a
 * prefab by GameObject name. Awake builds the name-to-prefab map. SaveItemCarrier writes a count
 * and, for each item, its name, local position, local rotation, runtime type and then the item's
 * own data. LoadItemCarrier reads these back in exactly that order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarrieableItemSerializer : Singleton<CarrieableItemSerializer>
{
    public GameObject[] carriebleItems;

    /// <summary>
    /// Keys are prefab names, and only prefabs carrying a CarrieableItem are added. Dictionary.Add
    /// throws if two listed prefabs share a name.
    /// </summary>
    Dictionary<string, GameObject> carriebleItemsMapping = new Dictionary<string, GameObject>();
    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < carriebleItems.Length; i++)
        {
            if (carriebleItems[i].GetComponent<CarrieableItem>())
            {
                carriebleItemsMapping.Add(carriebleItems[i].name, carriebleItems[i]);
            }
        }

    }

    public void SaveItemCarrier(GameDataWriter writer, ItemCarrier carrier)
    {
        List<CarrieableItem> items = new List<CarrieableItem>();

        for (int i = 0; i < carrier.itemParent.childCount; i++)
        {
            CarrieableItem carrieableItem = carrier.itemParent.GetChild(i).GetComponent<CarrieableItem>();

            // Spawned instances carry a "(Clone)" suffix, so it is stripped to find the prefab
            // key. Children with no known prefab are not saved.
            if (carrieableItem != null && carriebleItemsMapping.ContainsKey(carrieableItem.gameObject.name.Replace("(Clone)","")))
            { 
                items.Add(carrieableItem);
            }
        }

        // The count is written after filtering, so it always equals the number of records that
        // follow.
        writer.Write(items.Count);

        for (int i = 0; i < items.Count; i++)
        {
            writer.Write(items[i].gameObject.name.Replace("(Clone)", ""));
            writer.Write(items[i].transform.localPosition);
            writer.Write(items[i].transform.localRotation);
            writer.Write(items[i].GetType());
            items[i].Save(writer);
        }
    }

    public void LoadItemCarrier(GameDataReader reader, ItemCarrier carrier)
    {
        // Builds the map when loading runs before this component's Awake has filled it.
        if (carriebleItemsMapping.Count == 0)
        {
            Awake();
        }
        int count = reader.ReadInt();

        for (int i = 0; i < count; i ++)
        {
            string itemName = reader.ReadString();
            // A name missing from the map makes the dictionary indexer throw.
            GameObject obj = Instantiate(carriebleItemsMapping[itemName]);
            obj.transform.SetParent(carrier.itemParent);
            obj.transform.localPosition = reader.ReadVector3();
            obj.transform.localRotation = reader.ReadQuaternion();
            if (obj.GetComponent<Ingredient>())
            {
                // The flag is set before the item's Load runs.
                obj.GetComponent<Ingredient>().loadedBySerializer = true;
            }
            CarrieableItem carrieableItem = obj.GetComponent<CarrieableItem>();
          

            // The stored type must equal the runtime type of the prefab's CarrieableItem before
            // the item reads its own data.
            if (carrieableItem.GetType() == reader.ReadType())
            {

                carrieableItem.Load(reader);
            }
            else
            {
                Debug.LogError("Type missmatch on load");
            }
        }


    }
}
