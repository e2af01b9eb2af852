using UnityEngine;

/// <summary>
/// The shop window: its ItemTiles, grouped in panels, offer the placeable items.
/// </summary>
public class ItemWindow : Singleton<ItemWindow>
{
    /// <summary>
    /// Makes every tile available again: shown and unlocked. Like MenuWindow.ResetMenuButtons,
    /// used when play continues without the restrictions of a finished scenario.
    /// </summary>
    public void ResetWindow()
    {
        ItemTile[] tiles = GetComponentsInChildren<ItemTile>(true);
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i].gameObject.SetActive(true);
            tiles[i].SetLock(false);
        }
    }
}
