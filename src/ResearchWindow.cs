/*
 * A singleton research panel that tracks the selected ResearchButton and the sets of researched
 * items and dishes. Awake collects the child buttons, researches the first entry and calls
 * Reseach(false) on every button. Researching advances the selected button and completes it once
 * its progress passes 1. Save writes one researched flag per button, and Load reads them back in
 * the same child order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class ResearchWindow : Singleton<ResearchWindow>, ISaveable
{

    ResearchButton currentlySelected;
    public ResearchButton firstReseach;
    public Text price;
    ResearchButton[] reasearchButtons;

    public HashSet<Item> researchedItems = new HashSet<Item>();
    public HashSet<DishItem> reseachedDishes = new HashSet<DishItem>();

    protected override void Awake()
    {
        base.Awake();
        reasearchButtons = GetComponentsInChildren<ResearchButton>();
        currentlySelected = firstReseach;
        Research(false);

        for (int i = 0; i < reasearchButtons.Length; i++)
        {
            reasearchButtons[i].Reseach(false);
        }
    }

    public void Researching()
    {       
        // Progress grows by 0.003 per second of seated work, so an entry passes 1 after about 333
        // seconds.
        currentlySelected.researchProgress += Time.deltaTime * 0.003f;
        if (currentlySelected.researchProgress > 1)
        {
            currentlySelected.Reseach(false);
        }
    }

    public void SelectButton(GameObject button)
    {
        if(currentlySelected != null)
        {
            currentlySelected.Deselect();
         }
        
        currentlySelected = button.GetComponent<ResearchButton>();

        // The price label follows the newly selected button.
        price.text = currentlySelected.price.ToString();
    }

    public bool IsReseached(Item item)
    {
        return researchedItems.Contains(item);
    }


    public bool IsReseached(DishItem item)
    {
        return reseachedDishes.Contains(item);
    }

    public void Research(bool checkparents = true)
    {
        currentlySelected.Reseach(checkparents, true);
    }

    public void Save(GameDataWriter writer)
    {
        for (int i = 0; i < reasearchButtons.Length; i++)
        {
            writer.Write(reasearchButtons[i].Reseached);
        }
    }

    public void Load(GameDataReader reader)
    {
        for (int i = 0; i < reasearchButtons.Length; i++)
        {
            // Flags are matched by index, so the child button order must be the same as when they
            // were saved.
            if (reader.ReadBool())
                reasearchButtons[i].Reseach(false);
        }
    }
}
