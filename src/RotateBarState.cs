/*
 * Tutorial step that counts presses of R: each press adds 0.5, so two presses give 1.0, which
 * passes 0.98. On completion it hides the progress bar and marks SelectBarState complete.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RotateBarState : TutorialState
{
    private bool finished;
    public GameObject progressBar;
    private Image progress;
    /// <summary>
    /// Progress is kept here and copied to the image each update, so nothing else that changes the
    /// image affects completion.
    /// </summary>
    private float progres;
    public SelectBarState selectBarState;
    public override bool StateCompleted()
    {
        if (progress != null && progres > 0.98f)
        {
            finished = true;
            progressBar.gameObject.SetActive(false);
            // Marks the earlier bar-selection step complete so it stays done after the bar is no
            // longer the current item.
            selectBarState.completed = true;
        }
        return finished;
    }

    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        progressBar.gameObject.SetActive(true);
        textbox.text = "按R键旋转物品";
        if (progress == null)
        {
            progress = progressBar.GetComponentInChildren<Image>();
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            progres += .5f;
        }
        progress.fillAmount = progres;
    }
}
