/*
 * Base for shop buttons that can refuse an add. Subclasses decide through CantAdd and describe the
 * limit through GetFlipCardText. Update tints the add button red while blocked. When blocked, Add
 * writes the limit text onto the required FlipCard and flips it. Start caches the button text
 * colour so it can be restored.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(FlipCard))]
public abstract class ShopButton : MonoBehaviour
{
    public Text flipcardText;
    public Image AddButton;
    protected FlipCard flipCard;
    protected Text AddButtonText;
    protected Color textColor;

    public abstract bool CantAdd();

    public abstract string GetFlipCardText();

    public virtual void Start()
    {
        flipCard = GetComponent<FlipCard>();
        AddButtonText = AddButton.GetComponentInChildren<Text>();
        textColor = AddButtonText.color;
    }

    void Update()
    {
        if (CantAdd())
        {
            AddButton.color = new Color(0.8f, 0.4f, 0.4f);
            AddButtonText.color = new Color(0.95f, 0.5f, 0.5f);
        }
        else
        {
            AddButton.color = Color.white;
            AddButtonText.color = textColor;
        }
    }

    public virtual void Add()
    {
        if (CantAdd())
        {
            flipcardText.text = GetFlipCardText();
            flipCard.FipperDeFlip();
        }
    }
}
