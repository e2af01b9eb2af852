/*
 * Tracks one guest's happiness as a set of stats, most clamped to 0..1, that are refreshed from
 * the guest's grid cell and state and then folded into one weighted score. Init must run first,
 * because it sets the starting values and creates the visited-cell table that UpdateStats reads.
 * Decor and hygiene are averaged over every cell the guest has visited, with one entry per cell.
 * Add, Devide and Reset let a caller sum several guests' stats and divide them into an average.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct GuestHappiness
{
    public HappinessStat GeneralHappiness;
    public HappinessStat FoodQuallity;
    public HappinessStat Decor;
    public HappinessStat Hygene;
    public HappinessStat Sound;
    public HappinessStat WaitingHappyness;
    public HappinessStat Bladder;
    public HappinessStat MenuChoice;
    /// <summary>
    /// Set by UpdateGeneralHappiness: 6 once food is ordered, otherwise 5.
    /// </summary>
    public int relevantStatCount { get; private set; }
    public bool hasEaten;
    public bool orderedFood;


    /// <summary>
    /// Writes through the indexer below change the stored objects in place, so they update without
    /// re-adding the entry.
    /// </summary>
    private Dictionary<GridCell, CellDependentStats> visitedCells;
    public void Init()
    {
        GeneralHappiness.Value = 0.5f;
        Decor.Value = 0.5f;
        Hygene.Value = 1;
        Sound.Value = 0.5f;
        FoodQuallity.Value = 0.5f;
        WaitingHappyness.Value = 0.5f;
        Bladder.Value = 1;
        MenuChoice.Value = Menu.Instance.GetMenuChoiceHappiness();
        visitedCells = new Dictionary<GridCell, CellDependentStats>();
    }

    public void UpdateStats(GuestState state, GridCell gridCell, Vector3 position)
    {
        if (visitedCells.ContainsKey(gridCell) == false)
        {
            CellDependentStats stats = new CellDependentStats();
            // Decor is divided by 650 and clamped: a cell decor of 325 gives 0.5, and 650 or more
            // gives 1.
            stats.Decoration = Mathf.Clamp01(gridCell.stats.Decor / 650f);
            stats.Hygene = Mathf.Clamp01(gridCell.stats.Hygene);
            visitedCells.Add(gridCell, stats);

        }
        else
        {
            visitedCells[gridCell].Decoration = Mathf.Clamp01(gridCell.stats.Decor / 650f);
            visitedCells[gridCell].Hygene = Mathf.Clamp01(gridCell.stats.Hygene);
        }



        if (visitedCells.Count > 0)
        {
            CellDependentStats totals = new CellDependentStats();
            float divisions = 0;

            foreach (var entry in visitedCells)
            {
				if (entry.Key.type != itemType.Toilet) {
					totals.Decoration += entry.Value.Decoration;
					totals.Hygene += entry.Value.Hygene;
					divisions++;
				}
				else {
					totals.Decoration += entry.Value.Decoration * 0.075f;
					totals.Hygene += entry.Value.Hygene * 0.075f;
					divisions += 0.1f;
				}
            }

            Decor.Value = totals.Decoration / divisions;
            Hygene.Value = totals.Hygene / divisions;
        }

        Sound.Value = Mathf.Clamp01(gridCell.stats.Sound);


        // The remaining share of patience: with a patience of 60 and 15 spent waiting, this gives
        // 45 / 60 = 0.75. Once the wait exceeds the patience, it clamps to 0.
        WaitingHappyness.Value = Mathf.Clamp01((state.ActualPatience - state.TimeWaiting) / state.ActualPatience);

        // Bladder fill is inverted: 30 out of a size of 100 gives 0.7.
        Bladder.Value = 1 - Mathf.Clamp01(state.Bladder / state.BladderSize);

        MenuChoice.Value = Menu.Instance.GetMenuChoiceHappiness();

        GeneralHappiness.Value = UpdateGeneralHappiness();
    }

    /// <summary>
    /// Weighted mean of the relevant stats. Each weight comes from HappinessManager's curve
    /// evaluated at the stat's own value, so a curve can make low values count more. Waiting
    /// happiness only counts once the guest has ordered.
    /// </summary>
    public float UpdateGeneralHappiness(bool excludePriceHappiness = false)
    {
        float weightAddition = 0;
        float appliedWeights = 0;

        List<HappinessStat> stats = new();

        if (orderedFood == true)
        {
            stats.Add(WaitingHappyness);
        }

        stats.Add(Decor);
        stats.Add(Sound);
        stats.Add(Hygene);
        stats.Add(Bladder);
        stats.Add(MenuChoice);

        for (int i = 0; i < stats.Count; i++)
        {
            float weight = HappinessManager.Instance.GetWeight(stats[i].happinessStatType, stats[i].Value);
            appliedWeights += stats[i].Value * weight;
            weightAddition += weight;
        }

        float weightedMean = appliedWeights / weightAddition;
        relevantStatCount = stats.Count;
        // Food quality shifts the mean rather than being weighted: 0.9 adds 0.26, 0.5 adds
        // nothing, and 0.1 subtracts 0.26. The final sum is clamped to 0..1.
        float foodQualityHappinessMultiplier = (FoodQuallity.Value - 0.5f) * 0.65f;

        if (excludePriceHappiness == true)
        {
            foodQualityHappinessMultiplier = 0;
        }

        return Mathf.Clamp01(weightedMean + foodQualityHappinessMultiplier);
    }


    /// <summary>
    /// Sums all eight stat values; the flags, the visited cells and relevantStatCount are left as
    /// they are.
    /// </summary>
    public void Add(GuestHappiness guestHappiness)
    {
        GeneralHappiness.Value += guestHappiness.GeneralHappiness.Value;
        FoodQuallity.Value += guestHappiness.FoodQuallity.Value;
        Decor.Value += guestHappiness.Decor.Value;
        Sound.Value += guestHappiness.Sound.Value;
        Hygene.Value += guestHappiness.Hygene.Value;
        WaitingHappyness.Value += guestHappiness.WaitingHappyness.Value;
        Bladder.Value += guestHappiness.Bladder.Value;
        MenuChoice.Value += guestHappiness.MenuChoice.Value;
    }
    /// <summary>
    /// Paired with Add, dividing by the number of summed guests gives their average.
    /// </summary>
    public void Devide(float division)
    {
        GeneralHappiness.Value /= division;
        FoodQuallity.Value /= division;
        Decor.Value /= division;
        Sound.Value /= division;
        Hygene.Value /= division;
        WaitingHappyness.Value /= division;
        Bladder.Value /= division;
        MenuChoice.Value /= division;
    }

    /// <summary>
    /// Zeroes only the eight values; the visited cells and the flags keep their contents.
    /// </summary>
    public void Reset()
    {
        GeneralHappiness.Value = 0;
        FoodQuallity.Value = 0;
        Decor.Value = 0;
        Sound.Value = 0;
        Hygene.Value = 0;
        WaitingHappyness.Value = 0;
        Bladder.Value = 0;
        MenuChoice.Value = 0;
    }

}
