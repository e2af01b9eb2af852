/*
 * Colours an add-to-menu button by state each frame and sends presses to the MenuWindow singleton.
 * Green means requirements are met in add mode, and red covers every other case. An active hider
 * overrides both with white and black text.
 */
using UnityEngine.UI;
using UnityEngine;

public class AddToMenuButton : MonoBehaviour
{
    public bool requirementsMet;

    public GameObject hider;

    public Color normal;

    public Color red;

    public Color white;

    public Color normalTextColor;

    public Color redTextColor;

    public Color green;

    public Color greenTextColor;

    public Text text;

    public Image image;

    public bool Add;

    private float t;

    private void Update()
    {
        if (this.requirementsMet && this.Add)
        {
            this.image.color = this.green;
            this.text.color = this.greenTextColor;
            if (Singleton<Menu>.Instance.menu.Count == 0)
            {
                this.t += Time.deltaTime;
                // The factor runs from 0.5 to 1.5, and Color.Lerp clamps it at 1. So the button
                // rests at the normal colour for part of each cycle and dips at most halfway
                // toward green. t advances only while the menu list is empty.
                this.image.color = Color.Lerp(this.green, this.normal, Mathf.Sin(this.t * 5f) * 0.5f + 1f);
            }
        }
        else
        {
            this.image.color = this.red;
            this.text.color = this.redTextColor;
        }
        if (this.hider.activeInHierarchy)
        {
            this.image.color = this.white;
            this.text.color = Color.black;
        }
    }

    public void Press()
    {
        // Outside add mode a press always goes through. In add mode, unmet requirements play the
        // notify animation instead.
        if (this.requirementsMet || !this.Add)
        {
            Singleton<MenuWindow>.Instance.AddToMenu();
            return;
        }
        Singleton<MenuWindow>.Instance.NotifyAnimation();
    }
}
