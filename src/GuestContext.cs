/*
 * Context menu for a guest. It declares GuestContextData as its data type, and Open casts the data
 * to it, sets the window name to the guest's name and lists each thought in quotes, separated by
 * blank lines.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using RennoTo;

public class GuestContext : RennoTo.ContextMenu
{
    public Text title;
    public Text toughtBox;

    protected override void Start()
    {
        base.Start();
        contextDataType = typeof(GuestContextData);
    }

    protected override void Open(ContextMenuData data)
    {
        GuestContextData guestData = (GuestContextData)data;

        GetComponent<WindowName>().windowName = guestData.name;

        string finalText = "";

        for (int i = 0; i < guestData.toughts.Length; i++)
        {
            finalText += "\"" + guestData.toughts[i] + "\"" + Environment.NewLine + Environment.NewLine;
        }

        toughtBox.text = finalText;
    }

    protected override void Refresh(ContextMenuData data)
    {

    }
}
