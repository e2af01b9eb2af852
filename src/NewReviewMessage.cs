/*
 * Shows the hint box on Post and asks it to fade out after 5 unscaled seconds. Another Post
 * restarts the wait.
 */
using UnityEngine;

public class NewReviewMessage : MonoBehaviour
{
    public HintBox hintbox;

    private float timer;

    public void Post()
    {
        this.hintbox.targetAlpha = 1f;
        this.timer = 0f;
    }

    private void Update()
    {
        this.timer += Time.unscaledDeltaTime;
        if (this.timer > 5f)
        {
            this.hintbox.targetAlpha = 0f;
        }
    }
}
