/*
 * Animates one on-screen message on unscaled time. It fades in, slides toward targetPosition and
 * stays for lifeTime seconds. It then fades out, removes itself from the MessageBox list and
 * destroys its object. Its second child pulses in size the whole time.
 */
using RennoTo;
using UnityEngine.UI;
using UnityEngine;

public class Message : MonoBehaviour
{
    public Text text;

    public RawImage image;

    private Image background;

    [HideInInspector]
    public float lifeTime;

    [HideInInspector]
    public float moveSpeed;

    public Vector3 targetPosition;

    public float alpha;

    private bool hasBeenActive;

    private RectTransform trans;

    private float t;

    public Vector2 startscale;

    private float imageBaseAlpha;

    private void Awake()
    {
        this.text = base.GetComponentInChildren<Text>();
        this.image = base.GetComponentInChildren<RawImage>();
        this.background = base.GetComponent<Image>();
        this.imageBaseAlpha = this.image.color.a;
        this.trans = (RectTransform)base.transform;
        this.SetAlpha(0f);
    }

    private void Start()
    {
        this.startscale = ((RectTransform)base.transform.GetChild(1)).sizeDelta;
    }

    public void SetAlpha(float alpha)
    {
        // A value of 1 or more is never stored; it only marks the message as shown. So alpha stays
        // just under 1, and each frame's fade-in call returns here.
        if (alpha >= 1f)
        {
            this.hasBeenActive = true;
            return;
        }
        // Only a message that has been fully shown is removed. Destroy takes effect after this
        // frame, so the colour writes below still run.
        if (this.hasBeenActive && alpha < 0f)
        {
            Singleton<MessageBox>.Instance.texts.Remove(this);
            Destroy(base.gameObject);
        }
        this.alpha = alpha;
        this.text.color = new Color(this.text.color.r, this.text.color.g, this.text.color.b, alpha);
        if (this.image.texture != null)
        {
            // The image keeps its base alpha instead of fading with the text and background.
            this.image.color = new Color(this.image.color.r, this.image.color.g, this.image.color.b, this.imageBaseAlpha);
        }
        this.background.color = new Color(this.background.color.r, this.background.color.g, this.background.color.b, alpha);
    }

    public void LateUpdate()
    {
        this.SetAlpha(this.alpha + Time.unscaledDeltaTime * 2f);
        this.trans.anchoredPosition = Vector3.MoveTowards(this.trans.anchoredPosition, this.targetPosition, this.moveSpeed * Time.unscaledDeltaTime);
        if (this.hasBeenActive)
        {
            this.t += Time.unscaledDeltaTime;
            if (this.t > this.lifeTime)
            {
                // Once the lifetime has passed, both calls run each frame, at +2 and −5 per
                // second. The net fall is about 3 per second, so the message vanishes in roughly a
                // third of a second.
                this.SetAlpha(this.alpha - Time.unscaledDeltaTime * 5f);
            }
        }
        Vector2 growth = Vector2.one * Mathf.Sin(Time.unscaledTime * 10f) * 4f;
        ((RectTransform)base.transform.GetChild(1)).sizeDelta = this.startscale + growth * 3f;
    }

    public void ResetLifeTime()
    {
        this.t = 0f;
    }
}
