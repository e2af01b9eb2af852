/*
 * Holds four per-cell float stats. Add accumulates another set scaled by a weight clamped to 0..1,
 * and Negative returns a sign-flipped copy. Adding that copy with the same weight cancels an
 * earlier Add.
 */
using UnityEngine;
using System;

[Serializable]
public class CellStats
{
    public float Decor;
    public float Hygene;
    public float Dirt;
    public float Sound;

    public void Add(CellStats value, float weight)
    {
        weight = Mathf.Clamp01(weight);
        Decor += (value.Decor * weight);
        Dirt += (value.Dirt * weight);
        Hygene += (value.Hygene * weight);
        Sound += (value.Sound * weight);
    }

    public CellStats Negative()
    {
        return new CellStats
        {
            Decor = Decor * -1,
            Hygene = Hygene * -1,
            Dirt = Dirt * -1,
            Sound = Sound * -1
        };
    }
}
