/*
 * Tutorial step for hiring staff, which completes once at least one waiter exists. It hides the
 * hire button's blocker, then highlights the hire button. While the staff panel is closed, the
 * highlight goes to the button that opens the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class HireStaffState : TutorialState
{
    public GameObject staffPanel;
    public GameObject staffPanelButton;
    public GameObject hireStaffButton;
    public GameObject hireStaffButtonBlocker;
    public override bool StateCompleted()
    {
        return Singleton<WaiterManager>.Instance.waiters.Count > 0;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        hireStaffButtonBlocker.SetActive(false);
        textbox.text = "需要一名员工来炸薯条。";
        flasher.targetObject = hireStaffButton;
        if (!staffPanel.activeInHierarchy)
        {
            flasher.targetObject = staffPanelButton;
        }
    }
}
