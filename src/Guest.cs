/*
 * Runs one guest from arrival to departure: it registers with GuestManager, asks OrderManager for
 * a seat, then on each frame updates the bladder, time-in-restaurant, happiness and patience. When
 * bladder thresholds are crossed it queues a toilet trip or TakingShitOnFloor, and it parks an
 * interrupted meal in unfinishedMeal. FindActivity is hooked to the base class's searchingOrder
 * and chooses the next step in a fixed priority. Sit subscribes ChairRemoved to the seat's
 * chairRemoved event and LeaveSeat removes it, so the two must be paired. Save and Load write and
 * read the same values in the same fixed order.
 */
using RennoTo;
using GridPlanning;
using System;
using UnityEngine;

public class Guest : AIBase, IContextMenuObject, ISaveable
{
    private Toughts toughts;
    public GuestContextData data;
    public GuestHappiness stats;
    public GuestState state;
    public Seat seat;
    public bool decorGuests;
    public Interactable interactable;
    public Gender gender;
    public bool EnteredRestaurant { get; set; }
    public bool UpdatedHappiness { get; private set; }
    public bool hasBeenStuck = false;
    public bool timerStarted;
    public TimeReport timeSpendInRestaurant;
    public Anus anus;
    public Action spawnFood;
    public Action destroyFood;
    private LeaveRestaurant leave;
    public Eating unfinishedMeal;
    private bool wentToToilet;
    public bool gambled;
    public bool fallen;
    private float fallTimer;
    public ISittable sittable;

    public float lastLeaveCheck = 0;
    protected override void Awake()
    {
        base.Awake();
        toughts = GetComponent<Toughts>();
        data = new GuestContextData();
        GuestManager.Instance.AddGuest(this);
        interactable = GetComponent<Interactable>();

        // TimeTillLeave starts at the full Patience and counts down in Update only while the guest
        // is seated.
        state.TimeTillLeave = state.Patience;

        leave = new LeaveRestaurant();
        defaultBehaviour = leave;

        // FindActivity runs through the base class's searchingOrder event and decides what to
        // queue next.
        searchingOrder += FindActivity;

        // Any change of destination makes the guest try to leave whatever it sits on, so walking
        // away frees the seat or toilet.
        agent.destinationChanged += LeaveSittable;
        // Both bounds are int, so the int overload is used and the offset runs from -15 up to 14,
        // since the upper bound is excluded.
        state.BladderSize += UnityEngine.Random.Range(-15, 15);
        state.ActualPatience = state.Patience;

        stats.Init();

        ObjectManager.Instance.AddToDynamicHideables(gameObject);
        timeSpendInRestaurant = new TimeReport(0);

    }

    /// <summary>
    /// Raised by the seat's chairRemoved event after Sit subscribes it. A parked meal is cancelled
    /// and dropped, so FindActivity will not send the guest back to it. A guest eating at that
    /// moment plays the fall animation and is frozen with a speed multiplier of 0 until Update
    /// clears fallen after 1.29 s. A guest walking back to its food has that walk cancelled.
    /// </summary>
    private void ChairRemoved()
    {
        if (unfinishedMeal != null)
        {
            unfinishedMeal.chairRemoved = true;
            unfinishedMeal.Cancel();
            unfinishedMeal = null;
        }
        if (currentActivity != null)
        {
            if (currentActivity.GetType() == typeof(Eating))
            {
                ((Eating)currentActivity).chairRemoved = true;
                currentActivity.Cancel();
                anim.SetBool("Fall", true);
                agent.speedMultiplier = 0;
                fallen = true;

                if (seat.seatType == SeatType.BarSeat)
                {
                    // Sit raises bar-seat guests by 0.45, so a fall from a bar seat also drops
                    // them 0.3 units.
                    transform.position -= 0.3f * Vector3.up;
                }
            }
            if (currentActivity.GetType() == typeof(ReturnToConsumable))
            {
                CancelActivity();
            }
        }
    }
    /// <summary>
    /// Must follow a Sit on the same seat, or ChairRemoved keeps firing for a seat the guest no
    /// longer uses.
    /// </summary>
    public void LeaveSeat()
    {
        seat.chairRemoved -= ChairRemoved;
    }
    protected override void Start()
    {
        base.Start();
        data.name = GuestManager.Instance.GetName(gender);
    }
    public void LeaveSittable()
    {
        if (sittable != null)
        {
            // Leave can refuse, as Seat.Leave does when it is locked, and then sittable is kept so
            // a later destination change can try again.
            if(sittable.Leave(this))
            {
                sittable = null;
            }
        }
    }

    public bool SeatIsNull()
    {
        return seat == null;
    }
    /// <summary>
    /// Decor guests only walk to the exit and report false. Other guests report EnteredRestaurant,
    /// which TryFindSeat leaves true only when an EnterRestaurant order was accepted.
    /// </summary>
    public bool Init()
    {
        stats.Bladder.Value = 1;
        if (decorGuests)
        {
            Activity activity = new Walk(Restaurant.Instance.exit);
            activity.Init(this);
            currentActivity = activity;
            return false;

        }
        else
        {
            TryFindSeat();
            return EnteredRestaurant;
        }
    }
    public bool TryFindSeat()
    {
        // The flag is true during the RequestOrder call and is reset to false on every path that
        // does not submit orders.
        EnteredRestaurant = true;
        //Sit down
        var allOrdersSubmitted = OrderManager.Instance.RequestOrder(typeof(EnterRestaurant), this);
        // With an empty menu no seat is taken, even if a seat order was returned. With a menu but
        // no free seat, an idle guest queues WaitForFood yet still reports false.
        if(Menu.Instance.menu.Count > 0)
        {
            if (allOrdersSubmitted != null)
            {
                SubmitOrders(allOrdersSubmitted);
                return true;
            }
            else if (currentActivity == null)
            {
                orderQueue.EnqueueActivity(new WaitForFood());
            }
        }
        EnteredRestaurant = false;
        return false;

    }

    protected override void Update()
    {
        base.Update();
        if(fallen)
        {
            // The fall lasts 1.29 s of accumulated frame time, then the animation flag is cleared
            // and FindActivity may pick activities again.
            fallTimer += Time.deltaTime;
            if(fallTimer > 1.29f)
            {
                fallen = false;
                fallTimer = 0;
                anim.SetBool("Fall", false);
            }
        }
        // The timer starts once the guest stands on an inside cell doing anything but Walk, and
        // nothing shown here sets it back to false.
        if (agent.currentCell.insideRestaurant && currentActivity != null && currentActivity.GetType() != typeof(Walk))
        {
            timerStarted = true;
        }
        if (sittable != null && sittable.GetType() != typeof(Toilet))
        {
            if (currentActivity == null || currentActivity.GetType() != typeof(LeaveRestaurant))
            {
                // Bladder rises 0.75 per second while the guest sits on anything but a Toilet and
                // is not leaving. For example, with a BladderSize of 100, going from 0 past the 55
                // % toilet threshold takes about 55 / 0.75 ≈ 73 s.
                state.Bladder += Time.deltaTime * 0.75f;
            }
        }
        if (timerStarted)
        {
            timeSpendInRestaurant.totalTimeSpendInRestaurant += Time.deltaTime;
        }
        // Happiness is sampled only when the guest stands on an inside cell and has reached its
        // destination.
        UpdatedHappiness = agent.currentCell != null && agent.currentCell.insideRestaurant && agent.HasReachedDestination;
        
        if(UpdatedHappiness)
        {
            stats.UpdateStats(state, Grid.Instance.CellFromWorldPoint(transform.position), transform.position);
        }


        if(state.IsSitting)
        {
            state.TimeTillLeave -= Time.deltaTime;
        }

        // Above 55 % of BladderSize a toilet order is requested, unless a toilet trip is already
        // queued or running or the guest is leaving. If the guest was eating, the meal is kept in
        // unfinishedMeal and its order dequeued, so FindActivity can resume it later.
        if(state.Bladder > state.BladderSize * 0.55f && !orderQueue.ContainsActivity(typeof(GoToToilet)) && currentActivity != null
            && currentActivity.GetType() != typeof(GoToToilet) && currentActivity.GetType() != typeof(Pissing) && currentActivity.GetType() != typeof(LeaveRestaurant) && currentActivity.GetType() != typeof(TakingShitOnFloor))
        {
            var allOrdersSubmitted = OrderManager.Instance.RequestOrder(typeof(GoToToilet), this, true);
            if (allOrdersSubmitted != null)
            {
                if (currentActivity.GetType() == typeof(Eating))
                {
                    unfinishedMeal = currentActivity as Eating;
                    orderQueue.DequeueOrder();
                    currentActivity = null;
                }
                SubmitOrders(allOrdersSubmitted);
            }
        }

        // Above 110 % the guest soils the floor, unless that is already queued. Because && binds
        // tighter than ||, the inner test is "no activity" or "activity is none of the four listed
        // types".
        if(state.Bladder > state.BladderSize * 1.1f && !orderQueue.ContainsActivity(typeof(TakingShitOnFloor)))
        {
            if (currentActivity == null || currentActivity.GetType() != typeof(GoToToilet) && currentActivity.GetType() != typeof(Pissing) && currentActivity.GetType() != typeof(LeaveRestaurant) && currentActivity.GetType() != typeof(TakingShitOnFloor))
            {
                if (currentActivity != null && currentActivity.GetType() == typeof(Eating))
                {
                    unfinishedMeal = currentActivity as Eating;
                    orderQueue.DequeueOrder();
                    currentActivity = null;
                }
                orderQueue.EnqueueActivity(new TakingShitOnFloor(this, interactable, state));
            }
        }
    }


    /// <summary>
    /// Offsets are relative to the chair. A regular seat puts the guest 0.1 forward. A bar seat
    /// puts the guest 0.05 back and 0.45 up, and male guests a further 0.075 forward and 0.05 down.
    /// sittable is not set here, which is why Load sets it before calling Sit.
    /// </summary>
    public void Sit(Seat seat)
    {
        this.seat = seat;


        seat.PutChairUnderTable();
        
        if(seat.seatType == SeatType.RegularSeat)
        {
            transform.position = seat.chair.position + seat.chair.forward * 0.1f;
        }
        else
        {
            transform.position = seat.chair.position + seat.chair.forward * -0.05f + seat.chair.up * 0.45f;
        }

        if (gender == Gender.Men && seat.seatType == SeatType.BarSeat)
        {
            transform.position += seat.chair.forward * 0.075f;
            transform.position += Vector3.up * -0.05f;
        }
        transform.rotation = seat.chair.rotation;

        anim.SetBool("IsSitting", true);
        state.IsSitting = true;
        seat.chairRemoved += ChairRemoved;
        timerStarted = true;
    }
    public void SetEating(bool isEating)
    {
        anim.SetBool("IsEating", isEating);
        state.IsEating = isEating;
    }
    public void SpawnFood()
    {
        if (spawnFood != null)
        {
            spawnFood();
        }
    }
    public void DestroyEvent()
    {
        if (destroyFood != null)
        {
            destroyFood();
        }
    }
    /// <summary>
    /// Priority order: do nothing while fallen or leaving. Next comes the toilet above 40 % of
    /// BladderSize, which also cancels the current activity. Then comes resuming an unfinished
    /// meal, and last a single slot-machine visit when GeneralHappiness is above 0.6.
    /// </summary>
    private void FindActivity()
    {
        if (fallen)
        {
            return;
        }

        if(currentActivity != null && currentActivity.GetType() == typeof(LeaveRestaurant))
        {
            return;
        }

        if (state.Bladder > state.BladderSize * 0.4f)
        {
            var allOrdersSubmitted = OrderManager.Instance.RequestOrder(typeof(GoToToilet), this, true);
            if (allOrdersSubmitted != null)
            {
                SubmitOrders(allOrdersSubmitted);
                CancelActivity();
                return;
            }
        }
        if (unfinishedMeal != null && !unfinishedMeal.finished)
        {
            Activity walk = new ReturnToConsumable(this);
            
            // The walk back to the food is queued ahead of the parked Eating activity itself, so
            // the meal continues where it stopped.
            orderQueue.EnqueueActivity(walk);
            orderQueue.EnqueueActivity(unfinishedMeal);
            return;
        }
        if (stats.GeneralHappiness > 0.6 && !gambled)
        {
            var allOrdersSubmitted = OrderManager.Instance.RequestOrder(typeof(PlaySlotmachine), this);
            if (allOrdersSubmitted != null)
            {
                SubmitOrders(allOrdersSubmitted);
                return;
            }
        }
    }

    public ContextMenuData GetContextMenuData()
    {
        // Each call passes one stat value for its thought type. The collected list is then stored
        // in the single data object created in Awake, and that object is returned each time.
        toughts.GetTought(ToughtType.Food, stats.FoodQuallity.Value);
        toughts.GetTought(ToughtType.Decor, stats.Decor.Value);
        toughts.GetTought(ToughtType.Time, stats.WaitingHappyness.Value);
        toughts.GetTought(ToughtType.Hygene, stats.Hygene.Value);
        toughts.GetTought(ToughtType.Sound, stats.Sound.Value);
        data.toughts = toughts.GetToughts();
        return data;
    }
    #region Saving and loading
    /// <summary>
    /// Order: entered flag, time spent, bladder, a "no current activity" flag, then the activity
    /// type and its State data. The seat flag and chair default position are written only when
    /// there is no activity. Last come the unfinished-meal flag and meal data. Load must read in
    /// exactly this order.
    /// </summary>
    public void Save(GameDataWriter writer)
    {
        writer.Write(EnteredRestaurant);
        writer.Write(timeSpendInRestaurant.totalTimeSpendInRestaurant);
        writer.Write(state.Bladder);


        writer.Write(currentActivity == null);
        if (currentActivity != null)
        {
            if (currentActivity.GetType() == typeof(Eating))
            {
                // A meal in progress is written only as the current activity, so the trailing
                // unfinished-meal flag is written false for it.
                unfinishedMeal = null;
            }

            writer.Write(currentActivity.GetType());

            if (currentActivity.GetType().IsSubclassOf(typeof(State)))
            {
                ((State)currentActivity).Save(writer);
            }
        }
        if (currentActivity == null)
        {
            writer.Write(seat == null);
            if (seat != null)
            {
                writer.Write(seat.chairDefaultPostion);
            }
        }
        //save unfinished meal
        writer.Write(unfinishedMeal != null);
        if(unfinishedMeal != null)
        {
            unfinishedMeal.Save(writer);
        }
    }

  
    /// <summary>
    /// The current cell is recomputed from the transform, so the guest's position must already be
    /// restored before this runs. Listed activity types are rebuilt and queued, and Interaction
    /// subclasses are requested afresh from OrderManager.
    /// </summary>
    public void Load(GameDataReader reader)
    {
        EnteredRestaurant = reader.ReadBool();
        timeSpendInRestaurant.totalTimeSpendInRestaurant = reader.ReadFloat();
        state.Bladder = reader.ReadFloat();

        agent.currentCell = Grid.Instance.CellFromWorldPoint(transform.position);
        if (!reader.ReadBool())
        {
            Type type = reader.ReadType();
            //load current activity
            if (type == typeof(Eating))
            {
                Eating eating = new Eating(this, interactable, this.state);
                eating.Load(reader);
                orderQueue.EnqueueActivity(eating);
            }
            if (type == typeof(GamblingSlotMachine))
            {
                GamblingSlotMachine gamble = new GamblingSlotMachine(null);
                gamble.Load(reader);
                orderQueue.EnqueueActivity(gamble);
            }
            if (type == typeof(Pissing))
            {
                Pissing pissing = new Pissing(null);
                pissing.Load(reader);
                orderQueue.EnqueueActivity(pissing);
            }
            if (type == typeof(WaitForFood))
            {
                WaitForFood waitForFood = new WaitForFood();
                waitForFood.Load(reader);
                orderQueue.EnqueueActivity(waitForFood);
            }
            if (type.IsSubclassOf(typeof(Interaction)))
            {
                //Load other interactions
                var allOrdersSubmitted = OrderManager.Instance.RequestOrder(type, this);
                if (allOrdersSubmitted != null)
                {
                    SubmitOrders(allOrdersSubmitted);
                }
            }


        }
        //Identify the chair.
        else if (!reader.ReadBool())
        {
            seat = SeatManager.Instance.GetSeat(reader.ReadVector3());
            sittable = seat;
            if (seat != null)
            {
                Sit(seat);
            }
        }
        // The loaded meal is only parked; FindActivity queues it later behind a ReturnToConsumable
        // walk.
        if (reader.ReadBool())
        {
            Eating eating = new Eating(this, interactable, this.state);
            eating.Load(reader);
            unfinishedMeal = eating;
        }
    }
    #endregion
}
