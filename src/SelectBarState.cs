/*
 * Tutorial step where the player chooses the bar counter from the item panel. Item placement stays
 * blocked during this step until BuildBarState re-enables it. The step completes when the object
 * placer's current item is a bar counter, or once `completed` is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SelectBarState : TutorialState
{
    public GameObject itemPanel, itemButton;
    public Item barItem;
    public Item barStoolItem;
    public GameObject itemButtonBlocker;
    /// <summary>
    /// Set to true by RotateBarState when it completes, so this step stays complete after the
    /// player deselects the bar.
    /// </summary>
    public bool completed;
    public ItemBlockerOverlay itemBlocker;
    public override bool StateCompleted()
    {
        return completed || (Grid.Instance.gameObject.GetComponent<ObjectPlacer>().currentItem != null && Grid.Instance.gameObject.GetComponent<ObjectPlacer>().currentItem.type == itemType.BarCounter);
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        itemButtonBlocker.SetActive(false);
        // Stops the chosen item from being placed while only selection is being taught.
        Grid.Instance.gameObject.GetComponent<ObjectPlacer>().blockItemPlacement = true;
        
        //bar selection
        if(Grid.Instance.gameObject.GetComponent<WallPlacer>().HasDoor())
        {
            // Tile (0, 8) is the same bar button that is highlighted below.
            itemBlocker.DisableBlockerTile(0, 8);
            Transform barPanel = itemPanel.transform.GetChild(0);
            // Tiles may not be spawned yet; GetChild(8) needs at least nine children.
            if (barPanel.childCount > 8)
            {
                flasher.targetObject = barPanel.GetChild(8).gameObject;
            }
            textbox.text = "餐厅里需要放些设备。先放个吧台吧。打开物品面板，选择吧台";
        }
        
        // Checked last, so opening the item panel takes priority over the bar tile highlight.
        if (!itemPanel.activeInHierarchy && Grid.Instance.gameObject.GetComponent<WallPlacer>().HasDoor())
        {
            flasher.targetObject = itemButton;
        }
    }
}
