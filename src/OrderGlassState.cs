/*
 * Tutorial step for buying plates. It completes once more than three plates are in storage, and
 * that result is latched. The highlight is chosen in order: crockery button or add button, then
 * none while a plate order is pending, then the menu button once stock passes five. Each later
 * check overrides the earlier ones.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OrderGlassState : TutorialState
{
    public GameObject croceryPanel, croceryButton;
    public GameObject glassAddButton, menuButton;
    public GameObject croceryButtonBlocker;
    public TimeScaleManager timeScaleManager;
    private bool completed;

    public override bool StateCompleted()
    {
        // Latched so the step stays complete even if stored plates later fall back to three or
        // fewer.
        if (Singleton<StorageManager>.Instance.plateAmount > 3)
        {
            completed = true;
        }
        return completed;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        // Puts the game back to normal speed whenever the current time scale is under 0.5.
        if (timeScaleManager.currentTimescale < 0.5f && timeScaleManager.currentTimescale < 0.5f)
        {
            timeScaleManager.SetScale(1f);
        }

        croceryButtonBlocker.SetActive(false);
        textbox.text = "现在有地方放盘子了，你可以买盘子了。" + Environment.NewLine + Environment.NewLine + "已收到的盘子：" + Singleton<StorageManager>.Instance.plateAmount.ToString() + " / 4";
        if (!croceryPanel.activeInHierarchy)
        {
            flasher.targetObject = croceryButton;
        }
        else
        {
            flasher.targetObject = glassAddButton;
        }

        // While plates are on order, the highlight is cleared so the player waits for delivery
        // instead of ordering more.
        if (Singleton<StorageManager>.Instance.utillityOrder[(int)UtillityType.Plate]>0)
        {
            flasher.targetObject = null;
        }
        
        // Checked last: with six or more plates, the menu button is highlighted even if an order
        // is still pending.
        if(Singleton<StorageManager>.Instance.plateAmount > 5)
        {
            flasher.targetObject = menuButton;
        }
    }   
}
