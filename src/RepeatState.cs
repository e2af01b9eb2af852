/*
 * Tutorial step that completes when the storage manager's repeat flag is set. It highlights the
 * ingredient button while the ingredient panel is closed, and the repeat button once it is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RepeatState : TutorialState
{
    public GameObject IngredientButton;
    public GameObject RepeatButton;
    public GameObject IngredientPanel;
    public override bool StateCompleted()
    {
        return Singleton<StorageManager>.Instance.repeat;
    }

    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        textbox.text = "手动买配料有点麻烦。按自动续购按钮，可以自动重复购买";

        if (!IngredientPanel.activeInHierarchy)
        {
            flasher.targetObject = IngredientButton;
        }
        else
        {
            flasher.targetObject = RepeatButton;
        }
    }
}
