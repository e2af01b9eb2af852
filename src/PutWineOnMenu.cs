/*
 * Tutorial step that completes when the menu contains the fries dish returned by GetMenuDish. It
 * highlights the fries button until fries is the currently selected dish, and highlights the menu
 * button while the menu window is closed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PutWineOnMenu:TutorialState
{
    public GameObject menuWindow;
    public GameObject menuButton;
    public GameObject WineButton;
    public GameObject MenuButtonBlocker;
    public override bool StateCompleted()
    {
        return Singleton<Menu>.Instance.menu.Contains(Singleton<Menu>.Instance.GetMenuDish(Dish.Fries));
    }

    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        MenuButtonBlocker.SetActive(false);
        textbox.text = "土豆到货了以后，就可以吧薯条放进菜单里了。打开菜单界面把薯条加上去。";
        if (WineButton == null)
        {
            // When no button is assigned in the inspector, the menu window's fries button is used.
            WineButton = Singleton<Menu>.Instance.menuWindow.friesButton;
        }

        // Once fries is selected the highlight is cleared, leaving the player to add the dish.
        if(Singleton<Menu>.Instance.menuWindow.dishes[Singleton<Menu>.Instance.menuWindow.currentSelected].dish.dish != Dish.Fries)
        {
            flasher.targetObject = WineButton;
        }
        else
        {
            flasher.targetObject = null;
        }

        if (!menuWindow.activeInHierarchy)
        {
            flasher.targetObject = menuButton;
        }
    }
}
