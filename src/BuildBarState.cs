/*
 * Tutorial step that has the player place four bars and then four bar stools; it completes once
 * both item counts exceed three. Each UpdateState call rewrites the prompt and highlight, and
 * later checks overwrite earlier ones. So the stool prompt replaces the bar prompt once four bars
 * exist, and the item button wins whenever the item panel is closed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BuildBarState : TutorialState
{
    public GameObject itemPanel, itemButton;
    public Item barItem;
    public Item barStoolItem;
    public GameObject itemButtonBlocker;
    public ItemBlockerOverlay itemBlocker;
    public override bool StateCompleted()
    {
        return Singleton<ObjectManager>.Instance.ItemCount(barItem)>3 && Singleton<ObjectManager>.Instance.ItemCount(barStoolItem)>3;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        // Re-enables placement that SelectBarState blocks while the bar is only being selected.
        Grid.Instance.gameObject.GetComponent<ObjectPlacer>().blockItemPlacement = false;
        itemButtonBlocker.SetActive(false);

        //bar placement
        if(Grid.Instance.gameObject.GetComponent<WallPlacer>().HasDoor())
        {
            // Tile (0, 8) matches the highlighted panel child 8 under tab child 0, so the unlocked
            // button and the flashed button are the same.
            itemBlocker.DisableBlockerTile(0, 8);
            flasher.targetObject = itemPanel.transform.GetChild(0).GetChild(8).gameObject;
            textbox.text = "现在要造一个吧台。打开物品面板放置4张吧台。可以按R来旋转物品"+Environment.NewLine+Environment.NewLine+"已放置的吧台："+ Singleton<ObjectManager>.Instance.ItemCount(barItem).ToString()+"/4";
        }
        
        //bar stool placement
        if (Singleton<ObjectManager>.Instance.ItemCount(barItem)>3)
        {
            itemBlocker.DisableBlockerTile(0, 9);
            flasher.targetObject = itemPanel.transform.GetChild(0).GetChild(9).gameObject;
            textbox.text = "客人需要入座。放置4张凳子。"+Environment.NewLine+Environment.NewLine+"已放置的凳子："+ Singleton<ObjectManager>.Instance.ItemCount(barStoolItem).ToString() + "/4";
        }

        // Opening the item panel comes first, so the panel button overrides any tile highlight
        // while the panel is hidden.
        if (!itemPanel.activeInHierarchy && Grid.Instance.gameObject.GetComponent<WallPlacer>().HasDoor())
        {
            flasher.targetObject = itemButton;
        }
    }
}
