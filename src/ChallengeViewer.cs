using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One goal in the scenario window: its text, its progress as text and bar, and a mark once it
/// is completed or failed.
/// </summary>
public class ChallengeViewer : MonoBehaviour
{
    public Text challangeText;
    public Text progressText;
    public Image progressBar;
    public GameObject completedMark;
    public GameObject failedMark;

    /// <summary>
    /// Shows the state ScenarioManager recorded, so a completed goal stays completed.
    /// </summary>
    public void Display(Challange challange)
    {
        challangeText.text = challange.GetChallange();
        progressText.text = challange.GetProgressText();
        progressBar.fillAmount = challange.GetProgress();
        completedMark.SetActive(challange.state == ChallangeState.Completed);
        failedMark.SetActive(challange.state == ChallangeState.Failed);
    }
}
