/*
 * Tutorial step for rotating the camera. It fills progress at 0.6 per unscaled second while Q or E
 * is held or while the mouse drags with the right button, about 1.64 seconds in total. The step
 * completes once the fill passes 0.98.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RotateState : TutorialState
{
    private bool finished;
    public GameObject progressBar;
    private Image progress;
    /// <summary>
    /// Progress is tracked here and copied to the image, so completion depends only on this value.
    /// </summary>
    private float fillAmount;
    public override bool StateCompleted()
    {
        if(progress != null && fillAmount > 0.98f)
        {
            finished = true;
        }
        return finished;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        textbox.text = "按Q和E键或鼠标右键旋转相机";
        if(progress == null)
        {
            progress = progressBar.GetComponentInChildren<Image>();
        }
        // Right-drag counts only while the mouse moves, in any direction.
        if (Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.E) || (Input.GetMouseButton(1) && Mathf.Abs(Input.GetAxisRaw("Mouse X")) + Mathf.Abs(Input.GetAxisRaw("Mouse Y")) > 0))
        {
            fillAmount += Time.unscaledDeltaTime * .6f;
        }
        // Copies the stored progress to the bar every update, even on frames without input.
        progress.fillAmount = fillAmount;
    }
}
