/*
 * Tutorial step for placing a decor item, which completes once one exists. It unlocks tile (2, 3)
 * and highlights child 3 of the decor tab once the tab has children. The highlight falls back to
 * the cached fourth tab button while the decor tab is hidden, and to the item panel button while
 * the panel is closed and a door exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlacingDecor : TutorialState
{
    public GameObject decorTab;
    public GameObject itemPanel, itemButton;
    public GameObject decorButton;
    public Item decorItem;
    private GameObject decorTabButton;
    public ItemBlockerOverlay itemBlocker;
    public override bool StateCompleted()
    {
        return Singleton<ObjectManager>.Instance.ItemCount(decorItem)>0;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        textbox.text = "放置一些装饰让客人高兴";
        itemBlocker.DisableBlockerTile(2, 3);

        if (decorTabButton == null)
        {
            // Fetched once and cached, and inactive buttons are included, so index 3 can be found
            // while the panel is hidden.
            Button[] buttons = itemPanel.transform.parent.GetComponentsInChildren<Button>(true);
            decorTabButton = buttons[3].gameObject;
        }
        
        // The child-count check avoids GetChild before the tab's item buttons exist; the
        // tab-hidden check below then overrides it.
        if (decorTab.transform.childCount>0)
        {
            flasher.targetObject = decorTab.transform.GetChild(3).gameObject;
        }
        if (!decorTab.activeInHierarchy)
        {
            flasher.targetObject = decorTabButton;
        }

        if (!itemPanel.activeInHierarchy && Grid.Instance.gameObject.GetComponent<WallPlacer>().HasDoor())
        {
            flasher.targetObject = itemButton;
        }
    }   
}
