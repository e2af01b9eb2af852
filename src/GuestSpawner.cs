/*
 * Spawns guests at this object's position at a rate tied to restaurant happiness. Each frame,
 * SpawnGuestDay eases a smoothed happiness toward HappinessManager's value. It maps that value
 * plus the menu's price happiness through targetGuestMapping to a target guest count, and divides
 * the average time a guest spends inside by that count to get the spawn interval. Regular guests
 * appear when the interval has passed and the guest count allows it; decor guests fill long gaps
 * while nobody is queuing. UpdateQueue places waiting guests along the outdoor part of a path, and
 * Save and Load keep the smoothed happiness.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class GuestSpawner : Singleton<GuestSpawner>, ISaveable {
    //Config
    public AnimationCurve targetGuestMapping;
    public GameObject guestPrefab, mafiaGuyPrefab;
    public int loadVersion { get; private set; }

    //Data
    private float timeSinceLastSpawn = 0f;
    private float timeSinceLastDecorGuest = 0f;
    private float defaultSpawnInterval;

    public float targetGuests; //The amount of guests that can spawn (desired and dependant on the happiness)
    public float timeSpendInRestaurant;

    public float travelTime = 0;
    public float spawnInterval = 0f;
    private int timeSpendInRestaurantIndex = 0;
    public TimeReport[] timeSpendInRestaurantArray = null;

    public List<WaitForFood> line = new List<WaitForFood>();
    public Vector3[] queue;

    public bool spawnMafia = false;
    public float currentTargetGuests;
    public float rawCurrentTargetGuest;
    public float PriceHappiness;
    public double GeneralHappiness;
    public double CurrentGeneralHappiness; //smooth GeneralHappiness

    protected override void Awake()
    {
        base.Awake();
        // -1 marks that no save has been loaded; Start compares this value with 4.
        loadVersion = -1;
        // A single slot, so the average time spent equals the latest report.
        timeSpendInRestaurantArray = new TimeReport[1];
        // Curve value at happiness 0.5, used as the baseline gap for decor guests.
        defaultSpawnInterval = targetGuestMapping.Evaluate(0.5f);
        for (int i = 0; i < timeSpendInRestaurantArray.Length; i++)
        {
            timeSpendInRestaurantArray[i] = new TimeReport(100f);
        }
    }
    void Start()
    {
        timeSpendInRestaurant = 84f;
        if (spawnMafia)
        {
            Clock.Instance.MonthHalfway += InstantiateMafia;
        }
        // With no save, or with a save older than version 4 that holds no smoothed happiness, the
        // smoothed value starts at the current spawn happiness.
        if (loadVersion < 4)
        {
            CurrentGeneralHappiness = HappinessManager.Instance.spawnHappiness;
        }
    }

    public void Init()
    {
        currentTargetGuests = targetGuests;
    }

    void Update() {
        timeSinceLastDecorGuest += Time.deltaTime;
        SpawnGuestDay();
        if (line.Count > 4)
        {
            RennoTo.MessageBox.Instance.ShowMessage("排队人数正在增加。请增加座位或提高价格", MessageType.Warning);
        }
    }
    public void UpdateQueue()
    {
        GridCell queueTo = Grid.Instance.GetRandomCellInRestaurant(0);
        List<Vector3> newQueue = new List<Vector3>();
        queue = null;
        if (queueTo != null && queueTo.insideRestaurant)
        {
            queue = Pathfinding.FindPath(transform.position, queueTo.worldPosition, staff: false);
        }
        if (queue != null)
        {
            for (int i = 0; i < queue.Length; i++)
            {
                // Keeps only the waypoints before the first restaurant cell, which is the outdoor
                // stretch where a line can stand.
                if (Grid.Instance.CellFromWorldPoint(queue[i]).insideRestaurant)
                {
                    break;
                }
                else
                {
                    newQueue.Add(queue[i]);
                }
            }
            queue = newQueue.ToArray();
            for (int i = 0; i < line.Count; i++)
            {
                if (queue.Length > i)
                {
                    // The first guest in line gets the last outdoor waypoint, nearest the
                    // restaurant, and each later guest gets one step further back. Guests beyond
                    // the path's length keep their previous spot.
                    line[i].SetLineDesination(queue[queue.Length - 1 - i]);
                }
            }
        }
    }
    public void SpawnGuestDay()
    {
        timeSinceLastSpawn += Time.deltaTime;
        PriceHappiness = Menu.Instance.GetGeneralPriceHappiness();
        GeneralHappiness = HappinessManager.Instance.spawnHappiness;
        // At 0.0005 per second, easing from 0 to 1 takes 2000 seconds.
        CurrentGeneralHappiness = MoveTowards(CurrentGeneralHappiness,GeneralHappiness, Time.deltaTime * 0.0005f);
        currentTargetGuests = GetTargetGuests((float)CurrentGeneralHappiness + PriceHappiness);
        targetGuests = currentTargetGuests;
        // With 84 seconds spent inside and a target of 6, a guest spawns every 14 seconds.
        spawnInterval = (timeSpendInRestaurant) / targetGuests;
        float check = spawnInterval - timeSinceLastSpawn;
        // check is the time left until the next spawn; a regular guest also needs the current
        // count to be no higher than the target.
        if ((check <= 0f && GuestManager.Instance.amountOfGuest <= targetGuests))
        {
            Guest guest = SpawnGuest(false);
            guest.Init();
            timeSinceLastSpawn = 0f;
            // With more than seven guests in line, the new guest is removed again, but the spawn
            // timer is still reset.
            if (line.Count > 7)
            {
                GuestManager.Instance.RemoveGuest(guest);
                Destroy(guest.gameObject);
            }
        }
        // A decor guest spawns only when four conditions hold: the next regular spawn is at least
        // half the baseline away, half the baseline has passed since the last spawn, the decor
        // timer has reached the baseline, and the line is empty.
        if ((check >= defaultSpawnInterval * 0.5f) && (timeSinceLastSpawn >= defaultSpawnInterval * 0.5f) && (timeSinceLastDecorGuest >= (defaultSpawnInterval)) && line.Count == 0)
        {
            SpawnGuest(true).Init();
            // Integer Random.Range returns 0 or 1, which gives the next decor wait a small head
            // start.
            timeSinceLastDecorGuest = Random.Range(0, 2);
        }
    }

    public void SetTimeSpendInRestaurant(TimeReport timeSpend)
    {
        // A report that is already in the buffer is ignored, so it is not averaged twice.
        if (!timeSpendInRestaurantArray.Contains(timeSpend))
        {
            timeSpendInRestaurantIndex++;
            if (timeSpendInRestaurantIndex > timeSpendInRestaurantArray.Length - 1)
            {
                timeSpendInRestaurantIndex = 0;
            }
            timeSpendInRestaurantArray[timeSpendInRestaurantIndex] = timeSpend;
            float newTime = 0;
            for (int i = 0; i < timeSpendInRestaurantArray.Length; i++)
            {
                newTime += timeSpendInRestaurantArray[i].totalTimeSpendInRestaurant;
            }
            timeSpendInRestaurant = newTime / timeSpendInRestaurantArray.Length;
        }
    }

    private Guest SpawnGuest(bool decorGuest) {
        Guest guest = Instantiate(guestPrefab, transform.position, transform.rotation).GetComponent<Guest>();
        guest.decorGuests = decorGuest;
        return guest;
    }

    public float GetTargetGuests(float generalHappiness) {
        return targetGuestMapping.Evaluate(generalHappiness);
    }
    public Guest InstantiateGuest()
    {
        return Instantiate(guestPrefab, transform.position, transform.rotation).GetComponent<Guest>();
    }

    private double MoveTowards(double current, double target, double maxSpeed)
    {
        // Snaps to the target once it is within one step; otherwise it moves by exactly one step,
        // so 0.5 toward 0.7 with step 0.001 gives 0.501.
        if (System.Math.Abs(target - current) <= maxSpeed)
            return target;
        return current + System.Math.Sign(target - current) * maxSpeed;
    }

    public void InstantiateMafia()
    {
        MafiaGuy mafiaGuy = Instantiate(mafiaGuyPrefab, transform.position, transform.rotation).GetComponent<MafiaGuy>();
        mafiaGuy.Init(Restaurant.Instance.exit);
    }

    public void Save(GameDataWriter writer)
    {
        writer.Write(CurrentGeneralHappiness);
    }

    public void Load(GameDataReader reader)
    {
        loadVersion = reader.version;
        // Saves up to version 3 hold a float target guest count, and later saves hold the double
        // smoothed happiness.
        if (reader.version <= 3)
        {
            targetGuests = reader.ReadFloat();
        }
        else
        {
            CurrentGeneralHappiness = reader.ReadDouble();
        }
    }
}
