/*
 * Tutorial step for placing one storage item, which completes once at least one exists. It unlocks
 * tile (1, 4) and highlights that tile directly, which is child 4 of panel child 1. The highlight
 * falls back to the cached tab button while the tab is hidden, and to the item panel button while
 * the panel is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BuildLiquorCabinetState : TutorialState
{
    public GameObject furnitureTab;
    public GameObject itemPanel, itemButton;
    public GameObject liqorCabinetButton;
    public Item liqorItem;
    private GameObject furnitureTabButton;
    public ItemBlockerOverlay itemBlocker;
    public override bool StateCompleted()
    {
        return Singleton<ObjectManager>.Instance.ItemCount(liqorItem)>0;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        textbox.text = "建一个储物架来存放食材";
        itemBlocker.DisableBlockerTile(1, 4);


        if (furnitureTabButton == null)
        {
            // Fetched once and cached, and inactive buttons are included, so index 2 can be found
            // while the panel is hidden.
            Button[] buttons = itemPanel.transform.parent.GetComponentsInChildren<Button>(true);
            furnitureTabButton = buttons[2].gameObject;
        }
        flasher.targetObject = itemPanel.transform.GetChild(1).GetChild(4).gameObject;
        if (!furnitureTab.activeInHierarchy)
        {
            flasher.targetObject = furnitureTabButton;
        }

        // Checked last, so opening the item panel takes priority over every other highlight.
        if (!itemPanel.activeInHierarchy && Grid.Instance.gameObject.GetComponent<WallPlacer>().HasDoor())
        {
            flasher.targetObject = itemButton;
        }
    }
}
