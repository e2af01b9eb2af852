/*
 * Keeps a restaurant-wide happiness figure that eases toward GuestManager's sample guest average
 * every frame, and answers stat-weight lookups from per-stat animation curves. Awake builds the
 * curve table and Start caches GuestManager, so Init and Update depend on both having run. Init
 * copies the sample average and runs one update. Each Update moves every stat by a capped amount
 * per second and recomputes the general score both with and without the food-quality term. It also
 * rebuilds an average of the guests who are inside and have reached their destination.
 */
using System.Collections.Generic;
using UnityEngine;

public class HappinessManager : Singleton<HappinessManager>
{
    public AnimationCurve MenuVariety, Price, Decor, Sound, Hygene, WaitingTime, Bladder;
    /// <summary>
    /// Filled in Awake from the public curves; GetWeight throws KeyNotFoundException for any stat
    /// type that has no entry here.
    /// </summary>
    Dictionary<HappinessStatTypes, AnimationCurve> weights = new Dictionary<HappinessStatTypes, AnimationCurve>();

    public GuestHappiness generalHappinessStats;
    public float generalHappiness { get; private set; }
    /// <summary>
    /// The general score without the food-quality offset.
    /// </summary>
    public float spawnHappiness { get; private set; }


    public float liveHappiness;

    [HideInInspector]
    public float waitingHappiness;
    public ReviewPanel review;

    [HideInInspector]
    public float bladderHappiness;

    float waiting;

    float bladder;

    private float bladderRef, waitingRef;

    private GuestHappiness currentAvarage;

    GuestManager manager;

    protected override void Awake()
    {
        base.Awake();
        weights.Add(HappinessStatTypes.MenuVariety, MenuVariety);
        weights.Add(HappinessStatTypes.Price, Price);
        weights.Add(HappinessStatTypes.Decor, Decor);
        weights.Add(HappinessStatTypes.Sound, Sound);
        weights.Add(HappinessStatTypes.Hygene, Hygene);
        weights.Add(HappinessStatTypes.WaitingTime, WaitingTime);
        weights.Add(HappinessStatTypes.Bladder, Bladder);
        currentAvarage.Init();
    }

    private void Start()
    {
        manager = GuestManager.Instance;
    }


    public void Init()
    {
        generalHappinessStats = manager.sampleGuestAvarage;
        Update();
        // For saves older than load version 4, the spawner takes its happiness from the spawn
        // score computed just above.
        if (GuestSpawner.Instance.loadVersion < 4)
        {
            GuestSpawner.Instance.CurrentGeneralHappiness = spawnHappiness;
        }

    }


    void Update()
    {
        UpdateCurrentAvarage();
        UpdateGeneralHappiness();
        // Uses HappinessStat's implicit float conversion.
        liveHappiness = generalHappinessStats.GeneralHappiness;

        float lowestBladder = float.MaxValue;

        for (int i = 0; i < manager.GetGuestCount(); i++)
        {
            var guest = manager.GetGuest(i);
            var stats = guest.stats;
            // Only guests who have entered, stand in a cell inside the restaurant and have updated
            // their happiness are compared.
            if (stats.Bladder < lowestBladder && guest.agent.currentCell.insideRestaurant && guest.EnteredRestaurant && guest.UpdatedHappiness)
            {
                lowestBladder = stats.Bladder;
            }

        }

        if (generalHappinessStats.Bladder < lowestBladder)
        {
            lowestBladder = generalHappinessStats.Bladder;
        }
    }

    public void UploadReview(GuestHappiness happiness)
    {
        review.PostNewReview(happiness);
    }

    void UpdateCurrentAvarage()
    {
        int guestCount = manager.GetGuestCount();
        if (guestCount > 0)
        {
            currentAvarage.Reset();
            float div = 0;
            for (int i = 0; i < guestCount; i++)
            {
                Guest guest = manager.GetGuest(i);
                // Guests count only once they have entered, stand inside the restaurant and have
                // reached their destination.
                if (guest.EnteredRestaurant && Grid.Instance.CellFromWorldPoint(guest.transform.position).insideRestaurant && guest.agent.HasReachedDestination)
                {
                    currentAvarage.Add(guest.stats);
                    div++;
                }
            }

            // With no guests at all the previous average is kept; with guests but none qualifying,
            // it falls back to the Init defaults.
            if (div > 0)
            {
                currentAvarage.Devide(div);
            }
            else
            {
                currentAvarage.Init();
            }

        }
    }

    void UpdateGeneralHappiness()
    {
        GuestHappiness sampleAvarage = manager.sampleGuestAvarage;

        // Forcing this flag makes waiting happiness part of the restaurant score at all times.
        generalHappinessStats.orderedFood = true;

        // The third argument is the largest step allowed per frame. Decor moves at most 0.05 per
        // second, so going from 0.3 to 0.8 takes 10 s. Food quality follows almost at once, while
        // waiting and bladder need 100 s to cross the full range.
        generalHappinessStats.MenuChoice.Value = Mathf.MoveTowards(generalHappinessStats.MenuChoice.Value, sampleAvarage.MenuChoice.Value, Time.deltaTime * 0.5f);
        generalHappinessStats.Decor.Value = Mathf.MoveTowards(generalHappinessStats.Decor.Value, sampleAvarage.Decor.Value, Time.deltaTime * 0.05f);
        generalHappinessStats.FoodQuallity.Value = Mathf.MoveTowards(generalHappinessStats.FoodQuallity.Value, sampleAvarage.FoodQuallity.Value, Time.deltaTime * 1);
        generalHappinessStats.Hygene.Value = Mathf.MoveTowards(generalHappinessStats.Hygene.Value, sampleAvarage.Hygene.Value, Time.deltaTime * 0.05f);
        generalHappinessStats.Sound.Value = Mathf.MoveTowards(generalHappinessStats.Sound.Value, sampleAvarage.Sound.Value, Time.deltaTime * 0.2f);
        generalHappinessStats.WaitingHappyness.Value = Mathf.MoveTowards(generalHappinessStats.WaitingHappyness.Value, sampleAvarage.WaitingHappyness.Value, Time.deltaTime * 0.01f);
        generalHappinessStats.Bladder.Value = Mathf.MoveTowards(generalHappinessStats.Bladder.Value, sampleAvarage.Bladder.Value, Time.deltaTime * 0.01f);

        generalHappinessStats.GeneralHappiness.Value = generalHappinessStats.UpdateGeneralHappiness();
        generalHappiness = generalHappinessStats.GeneralHappiness;
        spawnHappiness = generalHappinessStats.UpdateGeneralHappiness(true);
    }


    public int GetLongestWaitingTime()
    {
        int longestTime = 0;

        for (int i = 0; i < manager.GetGuestCount(); i++)
        {
            var guest = manager.GetGuest(i);
            // Guests who are eating or leaving are skipped; the result is truncated, so 12.9 s
            // reports as 12.
            if (guest.state.TimeWaiting > longestTime && guest.state.IsEating == false && guest.state.IsLeaving == false)
            {
                longestTime = (int)manager.GetGuest(i).state.TimeWaiting;
            }
        }
        return longestTime;
    }


    public float GetWeight(HappinessStatTypes statType, float value)
    {
        return weights[statType].Evaluate(value);
    }

}
