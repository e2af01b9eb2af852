/*
 * Represents a carried bundle of washed dishes whose counts sit in dishes. Start registers it in
 * StorageManager.cleanDishes so those counts join the dish totals, and Save and Load keep the
 * order plates, glasses, wine glasses.
 */
using UnityEngine;

public class CleanDishes : CarrieableItem
{
    public DishWasherContents dishes;

	private void Start()
	{
        StorageManager.Instance.cleanDishes.Add(gameObject);
        ObjectManager.Instance.AddToDynamicHideables(gameObject);
    }

    public override void Save(GameDataWriter writer)
    {
        writer.Write(dishes.plates);
        writer.Write(dishes.glasses);
        writer.Write(dishes.wineGlasses);
    }

    public override void Load(GameDataReader reader)
    {
        dishes.plates = reader.ReadInt();
        dishes.glasses = reader.ReadInt();
        dishes.wineGlasses = reader.ReadInt();
    }
}
