/*
 * Shows one menu slot's picture and border, and plays a short scale pop on slots whose border is
 * on.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class MenuSlot : MonoBehaviour
{
    public GameObject border;

    public RawImage image;

    public void SetBorderActive(bool value)
    {
        this.border.SetActive(value);
    }

    public void SetImage(Texture2D image)
    {
        // A null texture hides the image object rather than showing an empty one.
        if (image == null)
        {
            this.image.gameObject.SetActive(false);
            return;
        }
        this.image.gameObject.SetActive(true);
        this.image.texture = image;
    }

    public void Notify()
    {
        if (this.border.activeSelf)
        {
            base.StartCoroutine("Pop");
        }
    }

    /// <summary>
    /// Scale climbs from 1 to 1.2 and back at 1.5 per unscaled second, about 0.13 s each way, so
    /// the pop also plays while paused.
    /// </summary>
    private IEnumerator Pop()
    {
        float scale = 1f;
        while (scale < 1.2f)
        {
            scale += Time.unscaledDeltaTime * 1.5f;
            base.transform.localScale = Vector3.one * scale;
            yield return null;
        }
        while (scale > 1f)
        {
            scale -= Time.unscaledDeltaTime * 1.5f;
            base.transform.localScale = Vector3.one * scale;
            yield return null;
        }
        // Overshoot can leave the scale slightly below 1; the slot ends at exactly 1.
        scale = 1f;
        base.transform.localScale = Vector3.one * scale;
        yield break;
    }
}
