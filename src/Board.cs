/*
 * Switches the models on a carried cutting board. Each call first hides all six models.
 * SetActivePre then shows the raw ingredient and SetActivePost its cut result, for potato, tomato
 * or chicken, and any other type leaves the board bare.
 */
using UnityEngine;

public class Board : MonoBehaviour
{
    public GameObject patatoe;
    public GameObject tomatoe;
    public GameObject chicken;
    public GameObject fries;
    public GameObject cutTomatoe;
    public GameObject nuggets;

    public void Clear()
    {
        patatoe.SetActive(false);
        fries.SetActive(false);
        tomatoe.SetActive(false);
        cutTomatoe.SetActive(false);
        nuggets.SetActive(false);
        chicken.SetActive(false);
    }

    public void SetActivePre(CarrieableItemType type)
    {
        // Clearing first keeps at most one model visible.
        Clear();
        switch (type)
        {
            case CarrieableItemType.Ingredients.CutPatatoe:
                patatoe.SetActive(true);
                break;
            case CarrieableItemType.Ingredients.CutTomatoe:
                tomatoe.SetActive(true);
                break;
            case CarrieableItemType.Ingredients.CutChicken:
                chicken.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Maps the same three types to their results: potato shows fries, tomato shows the cut tomato
    /// and chicken shows nuggets.
    /// </summary>
    public void SetActivePost(CarrieableItemType type)
    {
        Clear();
        switch (type)
        {
            case CarrieableItemType.Ingredients.CutPatatoe:
                fries.SetActive(true);
                break;
            case CarrieableItemType.Ingredients.CutTomatoe:
                cutTomatoe.SetActive(true);
                break;
            case CarrieableItemType.Ingredients.CutChicken:
                nuggets.SetActive(true);
                break;
        }
    }
}
