/*
 * Asset for one level: its required profit and the items and dishes it unlocks.
 */
using UnityEngine;

[CreateAssetMenu]
public class Level : ScriptableObject
{
    public float requiredProfit;
    public Item[] unlockableItems;
    public DishItem[] unlockableDishes;
}
