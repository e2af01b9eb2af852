/*
 * Tutorial step for panning the camera. While any of W, A, S or D is held, a progress image fills
 * at 0.6 per unscaled second, about 1.64 seconds in total. The step completes once the fill passes
 * 0.98.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PanState : TutorialState
{
    private bool finished;
    public GameObject progressBar;
    private Image progress;
    public override bool StateCompleted()
    {
        // Completion is recorded only once, and the image is reset to empty at that moment; later
        // checks just return the latched flag.
        if (progress != null && progress.fillAmount > 0.98f && !finished)
        {
            finished = true;
            progress.fillAmount = 0;
        }
        return finished;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        textbox.text = "按WASD键来移动相机。也可以将鼠标光标移到屏幕边缘来进行移动";
        if(progress == null)
        {
            // Finds the first Image in the progress bar, which may be on the bar object itself,
            // and caches it.
            progress = progressBar.GetComponentInChildren<Image>();
        }
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D))
        {
            // Unscaled time lets the bar fill even when the game is paused or slowed.
            progress.fillAmount += Time.unscaledDeltaTime * .6f;
        }
    }
}
