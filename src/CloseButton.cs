/*
 * Grows the object to 110% of its starting scale while the pointer is over it and shrinks it back
 * otherwise. It uses unscaled time, so it still animates while the game is paused.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class CloseButton : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
    public Vector3 startSize;

    public int scaleDirction;

    private Vector3 targetSize;

    private float t = 0f;

    private void Awake()
    {
        this.startSize = base.transform.localScale;
    }

    private void OnEnable()
    {
        this.scaleDirction = -1;
    }

    private void Update()
    {
        // At 18 per second, t crosses from 0 to 1 in about 0.06 s, and the clamp keeps it in that
        // range.
        this.t += Time.unscaledDeltaTime * 18f * this.scaleDirction;
        this.t = Mathf.Clamp01(this.t);
        base.transform.localScale = Vector3.Lerp(this.startSize, this.startSize * 1.1f, this.t);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        this.scaleDirction = 1;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.scaleDirction = -1;
    }
}
