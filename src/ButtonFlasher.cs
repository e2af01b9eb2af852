using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws a pulsing rectangle over the first Button found under targetObject.
/// </summary>
public class ButtonFlasher : MonoBehaviour
{
    public GameObject targetObject;
    public RectTransform flashingImage;
    // Update is called once per frame
    void Update()
    {
        if (flashingImage == null)
        {
            return;
        }
        if(targetObject != null)
        {

            // Activated first, then hidden if the target is inactive, so the flash follows the
            // target's visibility.
            flashingImage.gameObject.SetActive(true);
            flashingImage.gameObject.SetActive(targetObject.activeInHierarchy);
            // Throws if the target has no Button in its children; inactive ones count too.
            GameObject buttonObject = targetObject.GetComponentInChildren<Button>(true).gameObject;
            flashingImage.transform.position = buttonObject.transform.position;
            flashingImage.sizeDelta = buttonObject.transform.GetComponent<RectTransform>().sizeDelta;
            // Alpha swings between 0 and 0.4; unscaled time keeps it pulsing while the game is
            // paused.
            flashingImage.GetComponent<RawImage>().color = new Color(1,1,1, Mathf.Sin(Time.unscaledTime * 10) * 0.2f + 0.2f);
        }
        else
        {
            flashingImage.gameObject.SetActive(false);
        }
    }
}
