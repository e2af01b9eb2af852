/*
 * Raises the CanvasGroup alpha by one per second of scaled time, then disables itself once it is
 * fully opaque.
 */
using UnityEngine;

public class CanvasFadeIn : MonoBehaviour
{
    CanvasGroup group;

    void Start()
    {
        group = GetComponent<CanvasGroup>();
    }

    void Update()
    {
        group.alpha += Time.deltaTime;
        if (group.alpha >= 1)
        {
            enabled = false;
        }
    }
}
