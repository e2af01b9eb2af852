/*
 * Tutorial step for ordering potatoes. It completes once more than three are on order, and that
 * result is latched. Each update shows the ordered count against four and highlights the add
 * button, or the ingredient panel button while the panel is closed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OrderBottleState : TutorialState
{
    public GameObject ingredientPanel;
    public GameObject ingredientButton;
    public GameObject bottleAddButton;
    public GameObject ingredientButtonBlocker;
    public TimeScaleManager timeScaleManager;
    private bool completed;

    public override bool StateCompleted()
    {
        // Latched so the step stays done once the delivery clears the order.
        if (Singleton<StorageManager>.Instance.ingredientOrder[IngredientType.Patatoes]>3)
        {
            completed = true;
        }
        return completed;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        // Puts the game back to normal speed whenever the current time scale is under 0.5, so
        // deliveries can progress during this step.
        if (timeScaleManager.currentTimescale < 0.5f && timeScaleManager.currentTimescale < 0.5f)
        {
            timeScaleManager.SetScale(1f);
        }

        ingredientButtonBlocker.SetActive(false);
        // Shows the pending potato order count against a target of four, which matches the
        // more-than-three completion test.
        textbox.text = "打开配料界面，购买土豆。"+ Environment.NewLine+Environment.NewLine+"已买土豆： " + Singleton<StorageManager>.Instance.ingredientOrder[IngredientType.Patatoes].ToString() + " / 4";
        flasher.targetObject = bottleAddButton;
        if (!ingredientPanel.activeInHierarchy)
        {
            flasher.targetObject = ingredientButton;
        }
    }   
}
