/*
 * Fades a UI graphic's alpha between 0 and 1 over unscaled time while keeping its original RGB; it
 * starts fading out on Awake, and callers poll FadeReady to know when the current fade has
 * finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    [SerializeField] float fadeSpeed;

    float alpha;
    int fadeDirection;

    MaskableGraphic image;
    Color color;

    void Awake()
    {
        image = GetComponent<MaskableGraphic>();
        color = image.color;
        alpha = image.color.a;
        FadeOut();
    }

    public void Hide()
    {
        alpha = 0;
        image.color = new Color(color.r, color.g, color.b, alpha);
    }

    public void FadeIn()
    {
        fadeDirection = 1;
        StartCoroutine(Fade());
    }

    public void FadeOut()
    {
        fadeDirection = -1;
        StartCoroutine(Fade());
    }

    public bool FadeReady()
    {
        if (fadeDirection == 1 && alpha == 1 || fadeDirection == -1 && alpha == 0)
            return true;

        return false;
    }

    IEnumerator Fade()
    {
        while (!FadeReady())
        {
            // Clamp01 makes alpha land exactly on 0 or 1, which FadeReady's equality tests need;
            // e.g. fadeSpeed 2 at 60 fps adds about 0.033 per frame and reaches 1 in about half a
            // second.
            alpha += Time.unscaledDeltaTime * fadeDirection * fadeSpeed;
            alpha = Mathf.Clamp01(alpha);
            image.color = new Color(color.r, color.g, color.b, alpha);
            yield return null;
        }
    }
}
