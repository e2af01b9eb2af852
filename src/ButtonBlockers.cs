/*
 * Each frame, shows or hides three optional blocker objects from grid, tutorial and waiter state,
 * so each tracks the game state without events.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ButtonBlockers : MonoBehaviour
{
    public GameObject doorBlocker;
    public GameObject startBlockers;
    public GameObject priortiesBlocker;
    void Update()
    {
        if (doorBlocker != null)
        {
            doorBlocker.SetActive(!Grid.Instance.ExteriorBuild());
        }
        if (startBlockers != null)
        {
            // Start blockers stay up during the tutorial even once exterior building is on.
            startBlockers.SetActive(!Grid.Instance.ExteriorBuild() || Tutorial.Instance.tutorailEnabled);
        }
        if (priortiesBlocker != null)
        {
            // Reads the startBlockers state set just above, so that check must run first.
            priortiesBlocker.SetActive(WaiterManager.Instance.waiters.Count == 0 && !startBlockers.activeSelf);
        }
    }
}
