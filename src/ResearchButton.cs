using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One research in the research window's tree. It can be researched once; with checkParents, only
/// after every research in parents.
/// </summary>
public class ResearchButton : MonoBehaviour
{
    public int price;
    public ResearchButton[] parents;
    public Image image;
    public Color colorSelected;
    public Color colorDeselected;
    /// <summary>
    /// Shown once researched.
    /// </summary>
    public GameObject researchedMark;

    public bool Reseached { get; private set; }
    /// <summary>
    /// Raised by staff researching at a desk while this research is selected; above 1 it is done.
    /// </summary>
    public float researchProgress;

    /// <summary>
    /// The button's click: selects this research in the window.
    /// </summary>
    public void Select()
    {
        Singleton<ResearchWindow>.Instance.SelectButton(gameObject);
        image.color = colorSelected;
    }

    public void Deselect()
    {
        image.color = colorDeselected;
    }

    /// <summary>
    /// With pay, the research is bought for its price and fails when that cannot be afforded
    /// (a price of 0 always succeeds).
    /// </summary>
    public void Reseach(bool checkParents, bool pay = false)
    {
        if (Reseached)
            return;

        if (checkParents)
        {
            for (int i = 0; i < parents.Length; i++)
            {
                if (!parents[i].Reseached)
                    return;
            }
        }

        if (pay && !Singleton<MoneyManager>.Instance.SpendMoney(transform.position, price, MoneyType.Other))
            return;

        Reseached = true;
        researchedMark.SetActive(true);
    }
}
