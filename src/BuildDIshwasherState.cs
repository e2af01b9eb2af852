/*
 * Tutorial step for placing a dishwasher, which completes once one exists. It unlocks tile (1, 1)
 * and moves the highlight from the third tab button to child 1 of the kitchen tab once that tab is
 * open. The item panel button overrides both while the panel is closed and a door exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BuildDIshwasherState : TutorialState
{
    public GameObject kitchenTab;
    public GameObject dishwasherButton;
    public Item dishwasherItem;
    public GameObject itemPanel, itemButton;
    private GameObject kitchenTabButton;
    public ItemBlockerOverlay itemBlocker;
    public override bool StateCompleted()
    {
        return Singleton<ObjectManager>.Instance.ItemCount(dishwasherItem)>0;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        itemBlocker.DisableBlockerTile(1, 1);
        textbox.text = "放个洗碗机来洗盘子";

        if (kitchenTabButton == null)
        {
            // Fetched once and cached, and inactive buttons are included, so the tab button is
            // found even while the panel is hidden.
            Button[] buttons = itemPanel.transform.parent.GetComponentsInChildren<Button>(true);
            kitchenTabButton = buttons[2].gameObject;
        }
        flasher.targetObject = kitchenTabButton;

        // The child-count check avoids GetChild on a tab whose item buttons have not been created
        // yet.
        if(kitchenTab.activeInHierarchy && kitchenTab.transform.childCount > 0)
        {
            flasher.targetObject = kitchenTab.transform.GetChild(1).gameObject;
        }

        if (!itemPanel.activeInHierarchy && Grid.Instance.gameObject.GetComponent<WallPlacer>().HasDoor())
        {
            flasher.targetObject = itemButton;
        }
    }
}
