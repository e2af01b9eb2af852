/*
 * Tutorial step that completes once the guest manager reports ten or more guests (more than nine),
 * and shows the current count in the prompt.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class HappinessState : TutorialState
{
    public override bool StateCompleted()
    {
        return Singleton<GuestManager>.Instance.amountOfGuest>9;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        textbox.text = "增加满意度，可以让更多顾客来你的餐厅用餐。为你的餐厅迎来10位客人。"+Environment.NewLine+Environment.NewLine+"餐厅顾客："+ Singleton<GuestManager>.Instance.amountOfGuest.ToString();
    }   
}
