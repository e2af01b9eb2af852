/// <summary>
/// Slides a side panel horizontally between two spots. The closed spot is x = 50 minus its width,
/// which leaves a 50-unit strip on screen, and the open spot is x = 50. It moves foldoutTime × 80
/// units per unscaled second toward whichever spot the foldedOut flag picks. Open and Close only
/// set the flag, while Toggle also tints the button dark grey when open and white when closed.
/// </summary>
public class LayerPanel : UnityEngine.MonoBehaviour
{
    [UnityEngine.SerializeField]
    private float foldoutTime;

    private UnityEngine.RectTransform trans;

    private bool foldedOut;

    public float height;

    public float width;

    public UnityEngine.UI.Image button;

    private void Start()
    {
        this.trans = base.GetComponent<UnityEngine.RectTransform>();
        this.trans.anchoredPosition = new UnityEngine.Vector3(-this.trans.rect.width + 50f, 0f, 0f);
    }

    private void Update()
    {
        if (this.foldedOut)
        {
            // Unscaled time keeps the slide's pace while the game is slowed, sped up or paused.
            this.trans.anchoredPosition = UnityEngine.Vector3.MoveTowards(this.trans.anchoredPosition, new UnityEngine.Vector3(50f, 0f, 0f), this.foldoutTime * 80f * UnityEngine.Time.unscaledDeltaTime);
        }
        else
        {
            // The width is read every frame, so a resized panel still closes down to a 50-unit
            // strip.
            this.trans.anchoredPosition = UnityEngine.Vector3.MoveTowards(this.trans.anchoredPosition, new UnityEngine.Vector3(-this.trans.rect.width + 50f, 0f, 0f), this.foldoutTime * 80f * UnityEngine.Time.unscaledDeltaTime);
        }
    }

    public void Close()
    {
        this.foldedOut = false;
    }

    public void Open()
    {
        this.foldedOut = true;
    }

    public void Toggle()
    {
        this.foldedOut = !this.foldedOut;
        if (this.foldedOut)
        {
            this.button.color = new UnityEngine.Color(0.2f, 0.2f, 0.2f, 1f);
        }
        else
        {
            this.button.color = UnityEngine.Color.white;
        }
    }
}
