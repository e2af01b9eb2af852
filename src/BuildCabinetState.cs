/*
 * Configurable tutorial step: it shows `text`, unlocks one item tile and guides the highlight from
 * the third tab button, to the tile, to the item panel button. It completes once at least one
 * `Item` has been placed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BuildCabinetState : TutorialState
{
    public string text;
    public GameObject itemTab;
    public Item Item;
    public GameObject itemPanel, itemButton;
    private GameObject kitchenTabButton;
    public ItemBlockerOverlay itemBlocker;
    public Vector2Int unlockTileIndex;
    public override bool StateCompleted()
    {
        return Singleton<ObjectManager>.Instance.ItemCount(Item)>0;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        itemBlocker.DisableBlockerTile(unlockTileIndex.x, unlockTileIndex.y);
        textbox.text = text;

        // Looks up the third Button under the item panel's parent only once, including inactive
        // ones, and caches it for later calls.
        if (kitchenTabButton == null)
        {
            Button[] buttons = itemPanel.transform.parent.GetComponentsInChildren<Button>(true);
            kitchenTabButton = buttons[2].gameObject;
        }
        flasher.targetObject = kitchenTabButton;

        // Uses `unlockTileIndex.y` as the child index, so (1, 1) unlocks and highlights child 1 of
        // the tab; this only runs once the tab is open and populated.
        if(itemTab.activeInHierarchy && itemTab.transform.childCount > 0)
        {
            flasher.targetObject = itemTab.transform.GetChild(unlockTileIndex.y).transform.gameObject;
        }

        // Opening the item panel comes first, so the panel button overrides both tab and tile
        // highlights while the panel is hidden.
        if (!itemPanel.activeInHierarchy && Grid.Instance.gameObject.GetComponent<WallPlacer>().HasDoor())
        {
            flasher.targetObject = itemButton;
        }
    }
}
