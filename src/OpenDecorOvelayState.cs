/*
 * Tutorial step that completes once the decor overlay has been opened, with the decor overlay
 * button highlighted.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OpenDecorOvelayState : TutorialState
{
    public GameObject decorOverlayButton;
    public OverLay overLay;

    /// <summary>
    /// Latched: once a check sees the decor overlay, the step stays complete even after the overlay
    /// is closed.
    /// </summary>
    private bool finished;
    public override bool StateCompleted()
    {
        if(overLay.overlay == Overlays.Decor)
        {
            finished = true;
        }
        return finished;
    }
    public override void UpdateState(ButtonFlasher flasher, Text textbox)
    {
        textbox.text = "放置一些装饰让客人高兴";
        flasher.targetObject = decorOverlayButton;
    }   
}
