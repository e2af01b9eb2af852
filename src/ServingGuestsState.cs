/*
 * Tutorial step that completes once four guests (more than three) have been served, and shows the
 * served count against four.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ServingGuestsState : TutorialState
{
    public override bool StateCompleted()
    {
        return Singleton<GuestManager>.Instance.totalGuestsServer>3;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        textbox.text = "你的餐厅现在可以开门营业了。接待4位顾客然后继续。"+Environment.NewLine+Environment.NewLine+"已接待顾客：" + Singleton<GuestManager>.Instance.totalGuestsServer.ToString() + " / 4";
    }   
}
