using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Staff work (issue 11): serving, clearing tables, dishwashing, sweeping, cleaning toilets and
/// idling, run through Waiter.UpdateState, the behaviour blocks and OrderManager.RequestOrder.
/// </summary>
public class StaffWorkTests
{
    // ---- building the restaurant as a player does ----

    /// <summary>
    /// The shop tile placed on cell (x, z): the Items window opened, the tab of its page clicked
    /// (0 Restaurant, 1 Kitchen, 2 Decor), the tile clicked, the mouse over the cell and clicked.
    /// The Waiter tile is in the Staff window.
    /// </summary>
    static void Place(GameWorld world, int page, string tile, int x, int z)
    {
        if (tile == "Waiter")
            world.PlaceWaiter(x, z);
        else
            world.PlaceFromShop(page, tile, x, z);
    }

    /// <summary>
    /// A restaurant built through the shop: the room, a table and chair, a counter, the extra
    /// tiles given, then a waiter; the game run at speed 1 and the dish put on the menu (the
    /// menu's stock requirements are issue 9's, so the dish is added through Menu directly).
    /// </summary>
    static Waiter Restaurant(GameWorld world, Dish? dish, params (int page, string tile, int x, int z)[] extra)
    {
        world.StartNewGame();
        world.RoomWithNorthDoor();
        Place(world, 0, "Table", 12, 12);
        Place(world, 0, "Chair", 12, 13);
        Place(world, 2, "Counter", 15, 10);
        foreach (var item in extra)
            Place(world, item.page, item.tile, item.x, item.z);
        Place(world, 0, "Waiter", 11, 11);
        world.Click("Canvas/HUD/Speed/Speed1");
        if (dish != null)
        {
            Menu.Instance.AddDishToMenu(MenuWindow.Instance.dishes[(int)dish]);
            MenuWindow.Instance.dishes[(int)dish].onMenu = true;
        }
        return Object.FindObjectOfType<Waiter>();
    }

    /// <summary> Runs the game until a guest sits at the table waiting for what it ordered. </summary>
    static Guest SeatedGuest(GameWorld world)
    {
        for (int i = 0; i < 60; i++)
        {
            Guest guest = Object.FindObjectsOfType<Guest>().FirstOrDefault(g => g.currentActivity is Eating && !g.state.IsEating);
            if (guest != null)
                return guest;
            world.Seconds(1);
        }
        Assert.Fail("no guest sat down");
        return null;
    }

    /// <summary>
    /// A finished plate of that dish put on the counter (or the cabinet's own counter), as the
    /// kitchen leaves it.
    /// </summary>
    static Plate PlateOnCounter(Dish dish, bool onTheCabinet = false)
    {
        Counter counter = Object.FindObjectsOfType<Counter>().First(c => (c.GetComponent<Cabinet>() != null) == onTheCabinet);
        Plate plate = Plate.CreatePlate(PlateState.Food, counter.transform);
        plate.SetFoodType(dish);
        plate.ReparentPlate(counter.PutDownPlate(plate), PlateState.Food);
        return plate;
    }

    /// <summary>
    /// Runs the game up to the given seconds until the condition holds, and returns the waiter's
    /// activities in the order they ran (repeats of one activity counted once).
    /// </summary>
    static List<string> Run(GameWorld world, Waiter waiter, float seconds, System.Func<bool> until)
    {
        var trace = new List<string>();
        for (int frame = 0; frame < seconds * 30 && !until(); frame++)
        {
            world.Frames(1);
            string now = waiter.currentActivity == null ? "-" : waiter.currentActivity.GetType().Name;
            if (trace.Count == 0 || trace[trace.Count - 1] != now)
                trace.Add(now);
        }
        Assert.True(until(), "not reached; the waiter did " + string.Join(", ", trace));
        return trace;
    }

    /// <summary> The steps appear in the trace in this order. </summary>
    static void AssertInOrder(List<string> trace, params string[] steps)
    {
        int at = 0;
        foreach (string step in steps)
        {
            at = trace.IndexOf(step, at);
            Assert.True(at >= 0, step + " missing in " + string.Join(", ", trace));
        }
    }

    /// <summary> Each step starts from what the step before it leaves in hand. </summary>
    static void AssertHandsOn(Order[] chain, Waiter waiter)
    {
        int hand = waiter.plateCarrier.type;
        foreach (Order order in chain)
        {
            Interaction step = order.GetActivity();
            Assert.True(step.preCarrieableItemType.Count == 0 || step.preCarrieableItemType.Contains(hand), step.GetType().Name + " does not start from " + hand);
            hand = step.postCarrieableItemType;
        }
    }

    static string Names(Order[] chain)
    {
        return chain == null ? "none" : string.Join(",", chain.Select(o => o.GetOrderType().Name));
    }

    static bool Shows(string text)
    {
        return Object.FindObjectsOfType<UnityEngine.UI.Text>().Any(t => t.gameObject.activeInHierarchy && t.text.Contains(text));
    }

    // ---- 1. Serve ----

    [Fact]
    public void WaiterBringsTheFinishedPlateFromTheCounterToTheGuest()
    {
        using (var world = new GameWorld())
        {
            Waiter waiter = Restaurant(world, Dish.Steak);
            Guest guest = SeatedGuest(world);
            float money = MoneyManager.Instance.money;

            Plate plate = PlateOnCounter(Dish.Steak);
            List<string> trace = Run(world, waiter, 30, () => guest.state.IsEating);

            AssertInOrder(trace, "GetPlate", "DeliverFood");
            Assert.Same(guest.seat.platePosition, plate.transform.parent);
            Assert.True(guest.stats.hasEaten);
            Assert.Equal(CarrieableItemType.None, waiter.plateCarrier.type.value);
            // The guest eats up and pays the menu price.
            Run(world, waiter, 60, () => MoneyManager.Instance.money > money);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void EmptyHandedWaiterFetchesThePlateBeforeDeliveringFood()
    {
        using (var world = new GameWorld())
        {
            Waiter waiter = Restaurant(world, Dish.Steak);
            Guest guest = SeatedGuest(world);
            Assert.Equal(CarrieableItemType.None, waiter.plateCarrier.type.value);

            // No plate anywhere, then a plate of another dish: no chain reaches the guest's order.
            Assert.Null(OrderManager.Instance.RequestOrder(typeof(DeliverFood), waiter));
            Plate pizza = PlateOnCounter(Dish.Pizza);
            Assert.Null(OrderManager.Instance.RequestOrder(typeof(DeliverFood), waiter));
            pizza.DestroyPlate();
            world.Frames(1);

            PlateOnCounter(Dish.Steak);
            Order[] chain = OrderManager.Instance.RequestOrder(typeof(DeliverFood), waiter);
            Assert.Equal("GetPlate,DeliverFood", Names(chain));
            Assert.Equal(CarrieableItemType.Plate.Food.Steak, chain[0].GetActivity().postCarrieableItemType.value);
            AssertHandsOn(chain, waiter);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void WaiterFillsAGlassAtThePanBringsItToTheGuestAndClearsItAfter()
    {
        using (var world = new GameWorld())
        {
            Waiter waiter = Restaurant(world, Dish.Beer, (1, "Cabinet", 14, 10), (1, "Dishwasher", 15, 14));
            Guest guest = SeatedGuest(world);
            // A glass bought into the cabinet, and soup ready in a pan in the kitchen (issue 12's
            // part: the pan offers FillGlass once the soup is done).
            Assert.True(Object.FindObjectOfType<Cabinet>().BuyGlass());
            Pan pan = Object.Instantiate(Object.FindObjectOfType<Cabinet>().pan, Grid.Instance.GetCell(14, 11).worldPosition, Quaternion.identity).GetComponent<Pan>();
            world.Frames(1);
            pan.FinishSoup();

            Order[] chain = OrderManager.Instance.RequestOrder(typeof(DeliverBeer), waiter);
            Assert.Equal("GetGlass,FillGlass,DeliverBeer", Names(chain));
            AssertHandsOn(chain, waiter);

            List<string> trace = Run(world, waiter, 30, () => guest.state.IsEating);
            AssertInOrder(trace, "GetGlass", "FillGlass", "DeliverBeer");
            Glass glass = guest.seat.platePosition.GetComponentInChildren<Glass>();
            Assert.NotNull(glass);
            Assert.Equal(CarrieableItemType.Glass.Full, glass.type.value);

            // Drunk up, the glass is cleared from the table into the dishwasher.
            DishWasher washer = Object.FindObjectOfType<DishWasher>();
            trace.AddRange(Run(world, waiter, 60, () => glass.transform.parent == washer.platepivot));
            AssertInOrder(trace, "DeliverBeer", "CleanGlass", "PutPlateInDishwasher");
            Assert.Equal(CarrieableItemType.Glass.Dirty, glass.type.value);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- 2. Clear tables ----

    [Fact]
    public void PlateLeftOnTheTableIsCarriedToTheDishwasher()
    {
        using (var world = new GameWorld())
        {
            Waiter waiter = Restaurant(world, Dish.Steak, (1, "Dishwasher", 15, 14), (1, "Cabinet", 14, 10));
            Guest guest = SeatedGuest(world);
            Seat seat = guest.seat;
            Plate plate = PlateOnCounter(Dish.Steak);
            DishWasher washer = Object.FindObjectOfType<DishWasher>();

            List<string> trace = Run(world, waiter, 90, () => washer.numItemsInDishwasher == 1);

            AssertInOrder(trace, "DeliverFood", "CleanSeat", "PutPlateInDishwasher");
            Assert.Same(washer.platepivot, plate.transform.parent);
            Assert.Equal(PlateState.Dirty, plate.plateState);
            Assert.Equal(0, seat.platePosition.childCount);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- 3. Dishwashing ----

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PlateLeftOnTheCounterIsWashedAndComesBackToTheCabinet(bool onTheCabinet)
    {
        using (var world = new GameWorld())
        {
            Waiter waiter = Restaurant(world, null, (1, "Dishwasher", 15, 14), (1, "Cabinet", 14, 10));
            // No guest comes to this counter: after 60 s the plate turns dirty. The cabinet's own
            // counter shares the cabinet's Interactable, whose standing orders must outlast the
            // counter's.
            Plate plate = PlateOnCounter(Dish.Steak, onTheCabinet);
            Cabinet cabinet = Object.FindObjectOfType<Cabinet>();
            DishWasher washer = Object.FindObjectOfType<DishWasher>();

            List<string> trace = Run(world, waiter, 62, () => plate.plateState == PlateState.Dirty);
            // A waiter without clean plates starts the dishwasher before it is full.
            trace.AddRange(Run(world, waiter, 10, () => !washer.isOpen));
            Assert.Equal(1, washer.numItemsInDishwasher);
            Assert.Equal(0, cabinet.numPlates);
            trace.AddRange(Run(world, waiter, 40, () => cabinet.numPlates == 1));

            AssertInOrder(trace, "GetPlate", "PutPlateInDishwasher", "ForceDishwashingOn", "CleanDishwasher", "PutDishesInCabinet");
            Assert.True(washer.isOpen);
            Assert.Equal(0, washer.platepivot.childCount);
            Assert.Equal(PlateState.Empty, cabinet.GetComponentInChildren<Plate>().plateState);
            Assert.Equal(CarrieableItemType.None, waiter.plateCarrier.type.value);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- 4. Sweep ----

    [Fact]
    public void WaiterSweepsTheDirtyCellClean()
    {
        using (var world = new GameWorld())
        {
            Waiter waiter = Restaurant(world, null);
            GridCell cell = Grid.Instance.GetCell(14, 13);
            float hygene = cell.stats.Hygene;

            // Dirt as walking leaves it, two levels at once: each broom stroke takes one.
            cell.AddDirt(2 * HygeneManager.Instance.dirtScoreRequired, DirtType.Dirt);
            Dirt dirt = HygeneManager.Instance.GetDirt(cell);
            Assert.NotNull(dirt);
            Assert.True(cell.stats.Hygene < hygene);

            List<string> trace = Run(world, waiter, 20, () => cell.stats.Dirt == 0);

            Assert.Contains("Brooming", trace);
            Assert.Null(HygeneManager.Instance.GetDirt(cell));
            Assert.True(dirt == null);
            Assert.Equal(hygene, cell.stats.Hygene, 3);
            Assert.False(waiter.broom.activeSelf);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void DirtShowsAndIsOfferedForSweepingFromALevel()
    {
        using (var world = GameWorld.NewGame())
        {
            world.RoomWithNorthDoor();
            GridCell cell = Grid.Instance.GetCell(13, 13);
            float hygene = cell.stats.Hygene;

            // One step's dirt shows nothing yet and leaves the hygiene as it was.
            cell.AddDirt(1, DirtType.Dirt);
            Assert.Null(HygeneManager.Instance.GetDirt(cell));
            Assert.Equal(hygene, cell.stats.Hygene);

            // From a whole level (dirtScoreRequired) on, the dirt shows and asks to be swept.
            cell.AddDirt(HygeneManager.Instance.dirtScoreRequired, DirtType.Dirt);
            Dirt dirt = HygeneManager.Instance.GetDirt(cell);
            world.Frames(2);
            Assert.Same(dirt.dirts[1], dirt.GetComponent<MeshFilter>().sharedMesh);
            Assert.True(dirt.GetComponent<Interactable>().OrdersContainsType(typeof(Brooming)));

            // Outside the restaurant nothing gets dirty.
            GridCell outside = Grid.Instance.GetCell(5, 5);
            outside.AddDirt(25, DirtType.Dirt);
            Assert.Equal(0, outside.stats.Dirt);
            Assert.Null(HygeneManager.Instance.GetDirt(outside));

            // A guest's accident: pieces of half a level; the poop shows and asks to be swept
            // once the cell holds a level.
            GridCell floor = Grid.Instance.GetCell(14, 14);
            float piece = HygeneManager.Instance.dirtScoreRequired / 2f + .01f;
            floor.AddDirt(piece, DirtType.Poop);
            floor.AddDirt(piece, DirtType.Poop);
            Assert.Null(HygeneManager.Instance.GetDirt(floor));
            floor.AddDirt(piece, DirtType.Poop);
            Dirt poop = HygeneManager.Instance.GetDirt(floor);
            Assert.Equal(DirtType.Poop, poop.type);
            Assert.True(poop.GetComponent<Interactable>().OrdersContainsType(typeof(Brooming)));
            world.Frames(2);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- 5. Toilets ----

    [Fact]
    public void WaiterCleansTheToiletOnceItIsDirty()
    {
        using (var world = new GameWorld())
        {
            Waiter waiter = Restaurant(world, null, (0, "Toilet", 14, 14));
            Toilet toilet = Object.FindObjectOfType<Toilet>();
            Interactable orders = toilet.GetComponent<Interactable>();
            GridCell cell = Grid.Instance.CellFromWorldPoint(toilet.transform.position);
            float hygene = cell.stats.Hygene;

            // Guests' visits: each adds half a level; cleaning is offered from level 2.
            for (int i = 0; i < 3; i++)
                toilet.poop.AddPoop();
            toilet.Refresh();
            Assert.False(orders.OrdersContainsType(typeof(CleanToilet)));
            toilet.poop.AddPoop();
            toilet.Refresh();
            Assert.True(orders.OrdersContainsType(typeof(CleanToilet)));

            List<string> trace = Run(world, waiter, 20, () => toilet.poop.selectedPoop < 1);

            Assert.Contains("CleanToilet", trace);
            world.Frames(2);
            Assert.False(orders.OrdersContainsType(typeof(CleanToilet)));
            Assert.True(orders.OrdersContainsType(typeof(GoToToilet)));
            Assert.False(waiter.toiletBrush.activeSelf);
            Assert.Equal(hygene, cell.stats.Hygene, 3);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- 6. Idle ----

    [Fact]
    public void IdleWaiterWandersAndComplainsThatThereIsNothingToDo()
    {
        using (var world = new GameWorld())
        {
            Waiter waiter = Restaurant(world, null);
            Vector3 start = waiter.transform.position;

            Run(world, waiter, 12, () => Shows("complains that there is nothing to do"));

            Assert.True(waiter.isIdle);
            Assert.NotEqual(start, waiter.transform.position);
            Assert.Contains(waiter.staffname, Object.FindObjectsOfType<UnityEngine.UI.Text>().First(t => t.text.Contains("nothing to do")).text);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void IdleWaiterPutsAwayWhatItHolds()
    {
        using (var world = new GameWorld())
        {
            Waiter waiter = Restaurant(world, null, (1, "Cabinet", 14, 10));
            Cabinet cabinet = Object.FindObjectOfType<Cabinet>();
            Counter counter = Object.FindObjectsOfType<Counter>().First(c => c.GetComponent<Cabinet>() == null);

            // A clean plate in hand that nothing needs is put back into the cabinet.
            waiter.plateCarrier.CreatePlate(PlateState.Empty);
            List<string> trace = Run(world, waiter, 10, () => waiter.plateCarrier.type == CarrieableItemType.None);
            Assert.Equal(1, cabinet.numPlates);

            // Food nobody ordered is parked on a counter.
            waiter.plateCarrier.CreatePlate(PlateState.Food);
            Plate food = (Plate)waiter.plateCarrier.item;
            trace.AddRange(Run(world, waiter, 10, () => waiter.plateCarrier.type == CarrieableItemType.None));
            Assert.True(counter.plate == food || cabinet.GetComponent<Counter>().plate == food);

            AssertInOrder(trace, "PutPlateOrGlassBackInCabinet", "PutPizzaOnCounter");
            Assert.Equal("", world.Errors);
        }
    }

    // ---- 7. Walking ----

    /// <summary> An agent on its way, sent on where no path leads, keeps its way and arrives. </summary>
    [Fact]
    public void AnAgentSentWhereNoPathLeadsWalksOnAndArrives()
    {
        using (var world = GameWorld.NewGame())
        {
            world.DragRoomWalls();
            Agent agent = new GameObject("Walker").AddComponent<Agent>();
            agent.speed = 2;
            agent.transform.position = Grid.Instance.GetCell(12, 12).worldPosition;
            world.Frames(1);
            Assert.True(agent.SetDestination(Grid.Instance.GetCell(14, 14).worldPosition));
            world.Frames(3);
            // Out of the closed room.
            Assert.False(agent.SetDestination(Grid.Instance.GetCell(12, 5).worldPosition));
            world.Seconds(5);
            Assert.True(agent.HasReachedDestination);
            Assert.Equal(Grid.Instance.GetCell(14, 14), Grid.Instance.CellFromWorldPoint(agent.transform.position));
        }
    }
}
