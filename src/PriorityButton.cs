/*
 * Cycles a priority value with mouse clicks and shows the matching icon. The icon is the entry of
 * priorityImages chosen by the enum's integer value.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class PriorityButton : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
    public Priotity currentPriority;

    private RawImage image;

    public GameObject[] priorityImages;

    private void Awake()
    {
        this.image = base.transform.GetChild(0).GetComponent<RawImage>();
    }

    public void Init(Priotity current)
    {
        this.currentPriority = current;
        this.SetPriorityImage(current);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            // A left click steps up and stops at Disallowed.
            if (this.currentPriority < Priotity.Disallowed)
            {
                this.currentPriority += 1;
            }
            else
            {
                this.currentPriority = Priotity.Disallowed;
            }
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            // A right click steps down and wraps from Low to High. Clicks with other buttons
            // change nothing but refresh the icon.
            if (this.currentPriority > Priotity.Low)
            {
                this.currentPriority -= 1;
            }
            else
            {
                this.currentPriority = Priotity.High;
            }
        }
        this.SetPriorityImage(this.currentPriority);
    }

    private void SetPriorityImage(Priotity priotity)
    {
        for (int i = 0; i < this.priorityImages.Length; i++)
        {
            this.priorityImages[i].SetActive(false);
        }
        // All icons are hidden first, so exactly one stays active. The array needs an entry for
        // every enum value used.
        this.priorityImages[(int)priotity].SetActive(true);
    }
}
