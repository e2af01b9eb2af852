/*
 * Fades a CanvasGroup toward targetAlpha and bobs the rect up and down around its starting
 * anchored position. Both use unscaled time, so they keep moving while the game is paused.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class HintBox : MonoBehaviour
{
    CanvasGroup group;
    public float targetAlpha = 0;
    float refAlpha;
    Vector3 startPos;
    public float bounceSpeed;
    public float bounceHeight;
    float time;

    void Start()
    {
        group = GetComponent<CanvasGroup>();
        startPos = GetComponent<RectTransform>().anchoredPosition;
    }

    void Update()
    {
        time += Time.unscaledDeltaTime;
        group.alpha = Mathf.SmoothDamp(group.alpha, targetAlpha, ref refAlpha, 0.1f, Mathf.Infinity, Time.unscaledDeltaTime);
        // Offset is sin(time * bounceSpeed) * bounceHeight, so it swings between plus and minus
        // bounceHeight.
        GetComponent<RectTransform>().anchoredPosition = startPos + Vector3.up * Mathf.Sin(time * bounceSpeed) * bounceHeight;
    }
}
