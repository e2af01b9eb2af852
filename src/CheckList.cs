/*
 * Tracks which required item types the player still has to place before the restaurant can open,
 * and shows them as a rich-text list. Awake copies the required types into a working list and
 * subscribes to object placement. Each placement removes one matching type and redraws the text.
 * When the list empties while the restaurant is closed, it opens the restaurant and unsubscribes,
 * and Update fades the text and images out before destroying the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CheckList : MonoBehaviour
{
    public Item[] requiredItems;
    List<itemType> requiredItemsList;
    public TextMeshProUGUI text;
    bool fade = false;
    private Image[] img;
    float alpha;

    private void Awake()
    {
        ObjectManager.Instance.objectPlaced += ObjectPlaced;
        requiredItemsList = new List<itemType>();
        for (int i = 0; i < requiredItems.Length; i++)
        {
            // Duplicates in requiredItems give duplicate entries, and Remove drops one at a time,
            // so a type listed twice must be placed twice.
            requiredItemsList.Add(requiredItems[i].type);
        }
        img = GetComponentsInChildren<Image>();
        text = GetComponentInChildren<TextMeshProUGUI>();
        RefreshText();
        alpha = 1;
    }

    private void Update()
    {
        if (fade)
        {
            // Alpha falls by two per second, so the fade lasts about half a second before the
            // object is destroyed.
            alpha -= Time.deltaTime * 2;
            Color col = new Color(1f, 1f, 1f, alpha);
            text.color = col;
            for (int i = 0; i < img.Length; i++)
            {
                img[i].color = new Color(img[i].color.r, img[i].color.g, img[i].color.b, alpha);
            }
            if (alpha < 0)
            {
                Destroy(gameObject);
            }
        }
    }

    public void ObjectPlaced(ObjectInfo info)
    {
        if (requiredItemsList.Contains(info.objectItem.type))
        {
            requiredItemsList.Remove(info.objectItem.type);
            RefreshText();
        }
        // Once every required type is placed while the restaurant is closed, it becomes openable,
        // opens, and the checklist stops listening and fades out.
        if (requiredItemsList.Count == 0 && !Restaurant.Instance.Open)
        {
            Restaurant.Instance.Openable = true;
            Restaurant.Instance.ToggleOpen();
            fade = true;
            ObjectManager.Instance.objectPlaced -= ObjectPlaced;
        }
    }

    void RefreshText()
    {
        String s = "<b>餐厅现已关门。让餐厅营业需要：</b>";
        s += Environment.NewLine + Environment.NewLine;
        for (int i = 0; i < requiredItems.Length; i++)
        {
            bool contains = requiredItemsList.Contains(requiredItems[i].type);
            // Items already placed are struck through. Items still needed are only italic.
            s += ("   •" + "<i> " + (contains ? "" : "<s>") + requiredItems[i].type.ToString()
                + (contains ? "</i>" : "</s></i>"));
            // Entries pair up two per row: even indices get a double tab and odd ones a line
            // break, but index 2 takes a single tab and no break.
            if (i == 2) s += "\t";
            else if ((i + 1) % 2 == 0)
            {
                s += Environment.NewLine;
            }
            else
            {
                s += "\t\t";
            }
        }
        text.text = s;
    }
}
