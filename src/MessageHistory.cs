/*
 * Keeps a short history of message strings as instantiated entries under parent p, dropping the
 * oldest entry when full.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class MessageHistory : MonoBehaviour
{
    public GameObject historyMessages;

    public Transform p;

    private List<GameObject> historyMessagesList = new List<GameObject>();

    public void AddHistoryMessage(string text)
    {
        // Removal only happens while more than five entries exist, so the list peaks at six.
        if (this.historyMessagesList.Count > 5)
        {
            Destroy(this.historyMessagesList[0]);
            this.historyMessagesList.RemoveAt(0);
        }
        GameObject hm = Object.Instantiate(this.historyMessages);
        hm.transform.parent = this.p;
        this.historyMessagesList.Add(hm);
        hm.transform.localScale = Vector3.one;
        hm.GetComponentInChildren<Text>().text = text;
    }
}
