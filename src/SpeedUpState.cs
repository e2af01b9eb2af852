/*
 * Tutorial step for changing game speed. Each change in the time-scale manager's target scale adds
 * 0.4 to the progress. Two changes give 0.8 and three give 1.2, so the third change reaches the
 * 0.9 threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SpeedUpState : TutorialState
{
    public GameObject decorOverlayButton;
    public TimeScaleManager timeScaleManager;
    public RawImage speedButton;
    public Color defaultColor;

    private bool finished;

    public GameObject progressBar;
    private Image progress;

    private float previousTimeScale;
    private float fillAmount;
    public override bool StateCompleted()
    {
        if(fillAmount >= .9f)
        {
            // Hides the progress bar on every check that finds the threshold reached.
            progressBar.SetActive(false);
            return true;
        }
        return false;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        textbox.text = "屏幕右下角可以改变游戏速度";
        if(progress == null)
        {
            // Runs on the first update only: it empties the bar and records the current target, so
            // speed changes made before this step do not count.
            progress = progressBar.GetComponentInChildren<Image>();
            progress.fillAmount = 0;
            previousTimeScale = timeScaleManager.targetTimescale;
        }

        // Compares against the last seen target, so one change counts once, whatever the new value
        // is.
        if (timeScaleManager.targetTimescale!=previousTimeScale)
        {
            progress.fillAmount += .4f;
            fillAmount += .4f;
            previousTimeScale = timeScaleManager.targetTimescale;
        }
    }   
}
