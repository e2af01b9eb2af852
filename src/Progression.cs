using UnityEngine;

/// <summary>
/// The player's progress: maxProfit is the best monthly profit reached, and each level whose
/// requiredProfit it reaches opens its items in the shop and its dishes on the menu; the items of
/// the other levels stay locked. RecordOptions.UnlockAll sets maxProfit to 1000 to unlock
/// everything.
/// </summary>
public class Progression : MonoBehaviour
{
    public int maxProfit;
    public Level[] levels;

    void Update()
    {
        maxProfit = Mathf.Max(maxProfit, Singleton<MoneyManager>.Instance.Profit);

        ItemTile[] tiles = Singleton<ItemWindow>.Instance.GetComponentsInChildren<ItemTile>(true);
        for (int i = 0; i < levels.Length; i++)
        {
            bool reached = maxProfit >= levels[i].requiredProfit;
            for (int j = 0; j < tiles.Length; j++)
            {
                if (System.Array.IndexOf(levels[i].unlockableItems, tiles[j].item) >= 0)
                {
                    tiles[j].SetLock(!reached);
                }
            }

            if (!reached)
            {
                continue;
            }
            for (int j = 0; j < levels[i].unlockableDishes.Length; j++)
            {
                Singleton<MenuWindow>.Instance.UnlockDish(levels[i].unlockableDishes[j].dish);
            }
        }
    }
}
