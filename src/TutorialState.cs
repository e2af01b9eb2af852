/*
 * Base class for tutorial steps. Execute clears the highlight and text, shows this step's image
 * and title, and then calls UpdateState, so a subclass only sets what it needs on each call.
 * StateCompleted reports when the step is finished.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class TutorialState : MonoBehaviour
{
    public Texture2D image;
    public string title;
    public abstract bool StateCompleted();
    public abstract void UpdateState(ButtonFlasher flasher, Text textbox);
    public void Execute(ButtonFlasher flasher, Text textbox, Text titleBox, RawImage image)
    {
        flasher.targetObject = null;
        textbox.text = "";
        image.texture = this.image;
        titleBox.text = title;
        UpdateState(flasher, textbox);
    }
}
