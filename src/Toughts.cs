/*
 * Keeps at most one current thought text per type for a guest. It fetches each text from
 * ToughtManager and drops middling ratings unless asked to keep them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Toughts : MonoBehaviour
{
    private Dictionary<ToughtType, string> toughts = new Dictionary<ToughtType, string>();

    public void GetTought(ToughtType type, float rate)
    {
        GetTought(type, rate, false);
    }

    public void GetTought(ToughtType type, float rate, bool showAvarageTought)
    {
        string tought = ToughtManager.Instance.GetTought(type, rate);

        if (!toughts.ContainsKey(type))
        {
            toughts.Add(type, tought);
        }
        // A rating within 0.21 of 0.5 (above 0.29 and below 0.71) counts as average. The entry for
        // that type is removed, even one just added above, unless showAvarageTought is set.
        if(Mathf.Abs(rate - 0.5f) < 0.21f && !showAvarageTought)
        {
            toughts.Remove(type);
            return;
        }

        toughts[type] = tought;
    }

    public void ClearTought(ToughtType type)
    {
        toughts.Remove(type);
    }

    /// <summary>
    /// Copies the stored texts into a new array in dictionary order, so callers can't alter the
    /// stored set.
    /// </summary>
    public string[] GetToughts()
    {
        string[] array = new string[toughts.Count];
        toughts.Values.CopyTo(array, 0);
        return array;
    }
}
