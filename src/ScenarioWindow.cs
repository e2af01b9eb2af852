/*
 * UI behaviour that keeps a challenge list and redraws it each frame, pairing challenge i with
 * viewer i.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioWindow : MonoBehaviour
{
    public Text title;
    public Text paragraph;

    public GameObject windowPrefab;

    public ChallengeViewer[] challengeViewers;

    private List<Challange> challanges = new List<Challange>();

    public void InitializeChallanges(List<Challange> challanges)
    {
        // The list reference is kept rather than copied, so the caller's later changes show up in
        // the next Update.
        this.challanges = challanges;
    }

    private void Update()
    {
        for (int i = 0; i < challanges.Count; i++)
        {
            // Any challenge beyond the number of viewers is not drawn; with three viewers, a
            // fourth challenge is skipped.
            if (challengeViewers.Length - 1 < i) break;
            challengeViewers[i].Display(challanges[i]);
        }
    }

    public void HideWindowPrefab()
    {
        // A window prefab that is not assigned is left alone instead of being deactivated.
        if (windowPrefab != null)
            windowPrefab.SetActive(false);
    }

    public void SetGoalText(string goalText)
    {
        paragraph.text = goalText;
    }
}
