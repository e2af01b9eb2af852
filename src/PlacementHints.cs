/*
 * Shows a hint text at the mouse that fades in, holds for about 2.25 seconds of unscaled time,
 * then fades out. SetText places it and restarts the timer, and Update eases the CanvasGroup alpha
 * toward its target.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlacementHints : Singleton<PlacementHints> {
    public Text text;

    float timer;
    float currentAlpha;
    float targetAlpha;
    float refA;

    CanvasGroup canvasGroup;

    public RectTransform canvas;

    void Awake() {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public void SetText(string text) {
        // Repeating the same text within a second keeps the hint where it is instead of moving it.
        if (timer < 1 && text == this.text.text) {
            return;
        }

        transform.position = Input.mousePosition;
        this.text.text = text;
        targetAlpha = 1;
        timer = 0;

        ClampToWindow();
    }

    void Update() {
        timer += Time.unscaledDeltaTime;

        if (timer > 2.25f) {
            targetAlpha = 0;
        }

        // Fading in takes about 0.033 seconds and fading out 0.1 seconds.
        currentAlpha = Mathf.SmoothDamp(
            currentAlpha,
            targetAlpha,
            ref refA,
            targetAlpha > 0 ? 0.033f : 0.1f,
            float.MaxValue,
            Time.unscaledDeltaTime
        );

        canvasGroup.alpha = currentAlpha;
    }

    void ClampToWindow() {
        var rt = (RectTransform) transform;

        Vector3 pos = rt.localPosition;

        // Subtracting the hint's own rect keeps all of it inside the canvas, 40 units from top and
        // bottom.
        Vector3 minPosition = canvas.rect.min + Vector2.up * 40 - rt.rect.min;
        Vector3 maxPosition = canvas.rect.max - Vector2.up * 40 - rt.rect.max;

        pos.x = Mathf.Clamp(rt.localPosition.x, minPosition.x, maxPosition.x);
        pos.y = Mathf.Clamp(rt.localPosition.y, minPosition.y, maxPosition.y);

        rt.localPosition = pos;
    }
}
