using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Guests (issue 10): arrival and the entrance line, the visit from seat to review, the toilet,
/// gambling, a chair removed mid-meal and inspecting a guest. The restaurant is built through the
/// placers' own handlers (what the wall drag, the door tool and a click with a shop item call);
/// the spawner brings the guests.
/// </summary>
public class GuestTests
{
    // ---- the restaurant ----

    /// <summary> The room with a table on (12, 12), chairs on the given cells, and the dish on the menu. </summary>
    static void Restaurant(Dish dish, params int[] chairCells)
    {
        GameWorld.PlacedRoom();
        GameAssets assets = GameAssets.Get();
        GameWorld.Place(assets.table, 12, 12);
        for (int i = 0; i < chairCells.Length; i += 2)
            GameWorld.Place(assets.chair, chairCells[i], chairCells[i + 1]);
        OnMenu(dish);
    }

    /// <summary> The dish selected in the menu window and added, as the window's Add button does. </summary>
    static void OnMenu(Dish dish)
    {
        Menu.Instance.GetMenuDish(dish).Select();
        MenuWindow.Instance.AddToMenu();
    }

    /// <summary>
    /// The plate of food handed over as DeliverFood does when a waiter arrives with it (serving is
    /// issue 11): the guest receives the order, the plate is registered at the seat and put down.
    /// </summary>
    static Plate Serve(Guest guest, Dish dish)
    {
        Plate plate = Plate.CreatePlate(PlateState.Empty, guest.seat.platePosition);
        plate.SetFoodType(dish);
        plate.ChangeState(PlateState.Food);
        ((Eating)guest.currentActivity).ReceiveOrder(plate.plateState, plate.foodQuallity, false, plate.food);
        SeatManager.Instance.AddPlate(plate.transform, guest.seat);
        plate.ReparentPlate(guest.seat.platePosition, PlateState.Food);
        return plate;
    }

    // ---- watching ----

    static Guest[] Guests()
    {
        return UnityEngine.Object.FindObjectsOfType<Guest>().Where(g => !g.decorGuests).ToArray();
    }

    static bool Doing<T>(Guest guest)
    {
        return guest != null && guest.currentActivity is T;
    }

    /// <summary> Runs seconds of game time until the condition holds (at most maxSeconds). </summary>
    static void Until(GameWorld world, Func<bool> condition, float maxSeconds)
    {
        for (float t = 0; t < maxSeconds && !condition(); t += 0.5f)
            world.Seconds(0.5f);
        Assert.True(condition(), "not reached in " + maxSeconds + " s");
    }

    static Guest SeatedGuest(GameWorld world)
    {
        Until(world, () => Guests().Any(Doing<Eating>), 60);
        return Guests().First(Doing<Eating>);
    }

    static string[] Messages(GameWorld world)
    {
        return world.Find("Canvas/MessageBox").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    }

    static bool Inside(Guest guest)
    {
        return Grid.Instance.CellFromWorldPoint(guest.transform.position).insideRestaurant;
    }

    // ---- D1 arrival ----

    [Fact]
    public void GuestsTakeTheFreeSeatQueueOutsideGiveUpAndPassersByWalkOn()
    {
        using (var world = GameWorld.NewGame())
        {
            Restaurant(Dish.Fries, 13, 12);

            // Passers-by fill the gaps between guests: they only walk to the exit and are gone there.
            Until(world, () => UnityEngine.Object.FindObjectsOfType<Guest>().Any(g => g.decorGuests), 20);
            Guest passerBy = UnityEngine.Object.FindObjectsOfType<Guest>().First(g => g.decorGuests);
            Assert.IsType<Walk>(passerBy.currentActivity);
            Assert.False(passerBy.EnteredRestaurant);
            Until(world, () => passerBy == null, 60);

            Guest seated = SeatedGuest(world);
            Assert.True(seated.EnteredRestaurant);
            Assert.Equal(1, GuestManager.Instance.amountOfGuestInMonth);

            // The seat is taken: the next guests line up outside the door.
            Until(world, () => GuestSpawner.Instance.line.Count >= 2, 40);
            Guest queued = Guests().First(Doing<WaitForFood>);
            Until(world, () => queued.agent.HasReachedDestination, 20);
            Assert.False(Inside(queued));
            Assert.False(queued.EnteredRestaurant);

            // Past four in the line the player is warned.
            Until(world, () => GuestSpawner.Instance.line.Count > 4, 60);
            world.Frames(1);
            Assert.Contains("排队人数正在增加。请增加座位或提高价格", Messages(world));

            // The first in line gives up after 25 s of waiting and walks off; the line never holds
            // more than eight.
            Until(world, () => Doing<LeaveRestaurant>(queued) || queued == null, 60);
            Assert.True(queued == null || !queued.EnteredRestaurant);
            Assert.True(GuestSpawner.Instance.line.Count <= 8);

            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void TheSpawnRateFollowsHappinessAndPricesAndAnEmptyMenuSendsGuestsAway()
    {
        using (var world = GameWorld.NewGame())
        {
            GameWorld.PlacedRoom();
            GameWorld.Place(GameAssets.Get().table, 12, 12);
            GameWorld.Place(GameAssets.Get().chair, 13, 12);
            GuestSpawner spawner = GuestSpawner.Instance;

            // Nothing on the menu: a guest that comes takes no seat and does not queue.
            Until(world, () => Guests().Length > 0, 30);
            Guest guest = Guests()[0];
            Assert.False(guest.TryFindSeat());
            Assert.False(guest.EnteredRestaurant);
            Assert.Empty(spawner.line);

            // Target guests come from the happiness plus the menu's price happiness; the interval
            // is the visit time shared among them.
            OnMenu(Dish.Fries);
            world.Frames(1);
            float target = spawner.GetTargetGuests((float)spawner.CurrentGeneralHappiness + spawner.PriceHappiness);
            Assert.Equal(target, spawner.targetGuests, 3);
            Assert.Equal(spawner.timeSpendInRestaurant / target, spawner.spawnInterval, 3);

            // A dearer dish (the menu window's price button) lowers the price happiness and so the
            // guests wanted.
            float priceHappiness = spawner.PriceHappiness;
            world.Click("Canvas/HUD/Management/Menu");
            for (int i = 0; i < 8; i++)
                world.Click("Canvas/Windows/Window(Clone)/Menu/Recipe/PriceUp");
            Assert.Equal(16, Menu.Instance.GetMenuDish(Dish.Fries).price);
            Assert.True(spawner.PriceHappiness < priceHappiness);
            Assert.True(spawner.targetGuests < target);
            Assert.True(spawner.spawnInterval > spawner.timeSpendInRestaurant / target);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- D2 the visit ----

    [Fact]
    public void AServedGuestEatsPaysLeavesADirtyPlateAndAReview()
    {
        using (var world = GameWorld.NewGame())
        {
            Restaurant(Dish.Fries, 13, 12);
            float money = MoneyManager.Instance.money;

            Guest guest = SeatedGuest(world);
            Seat seat = guest.seat;
            // Seated at the table (not raised as on a bar stool) and the dish ordered: a kitchen
            // recipe and a delivery order on the guest.
            Assert.Equal(0f, guest.transform.position.y, 3);
            Assert.Equal(SeatState.Occupied, SeatManager.Instance.GetSeatState(seat));
            Assert.Equal(1, FoodOrderManager.Instance.GetRecipeCount(Dish.Fries));
            Assert.True(guest.interactable.OrdersContainsType(typeof(DeliverFood)));

            Plate plate = Serve(guest, Dish.Fries);
            Assert.Equal(0, FoodOrderManager.Instance.GetRecipeCount(Dish.Fries));
            Until(world, () => Doing<LeaveRestaurant>(guest), 30);

            Assert.Equal(money + 8, MoneyManager.Instance.money);
            Assert.Equal(8, MoneyManager.Instance.MoneyInventory[MoneyType.Food]);
            Assert.Equal(1, GuestManager.Instance.totalGuestsServer);
            Assert.Equal(PlateState.Dirty, plate.plateState);
            Assert.Equal(SeatState.Dirty, SeatManager.Instance.GetSeatState(seat));
            Assert.NotEqual("", HappinessManager.Instance.review.reviews.First(r => r.gameObject.activeSelf).reviewText.text);

            Until(world, () => guest == null, 60);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void AGuestNotServedInTimeLeavesUnpaidAndTheRecipeIsDropped()
    {
        using (var world = GameWorld.NewGame())
        {
            Restaurant(Dish.Fries, 13, 12);
            float money = MoneyManager.Instance.money;

            Guest guest = SeatedGuest(world);
            Seat seat = guest.seat;
            // A short patience keeps the test short (the guests' own is 100 s).
            guest.state.Patience = 20;
            Until(world, () => Doing<LeaveRestaurant>(guest), 25);

            Assert.True(guest.state.TimeWaiting > guest.state.Patience);
            Assert.Equal(0, FoodOrderManager.Instance.GetRecipeCount(Dish.Fries));
            Assert.False(guest.interactable.OrdersContainsType(typeof(DeliverFood)));
            Assert.Equal(money, MoneyManager.Instance.money);
            Assert.Equal(0, GuestManager.Instance.totalGuestsServer);
            // Nothing was left on the table: the seat is free for the next in line.
            Assert.Equal(SeatState.Empty, SeatManager.Instance.GetSeatState(seat));
            // It leaves unhappy: its smiley is asked for up to the frame it is gone.
            guest.stats.GeneralHappiness.Value = 0.1f;
            Until(world, () => guest == null, 30);
            Until(world, () => Guests().Any(g => g != guest && Doing<Eating>(g)), 30);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- D3 the toilet ----

    [Fact]
    public void AFullBladderSendsTheGuestToTheToiletThenTheSinkThenBackToTheMeal()
    {
        using (var world = GameWorld.NewGame())
        {
            Restaurant(Dish.Fries, 13, 12);
            Toilet toilet = GameWorld.Place(GameAssets.Get().toilet, 15, 15).GetComponent<Toilet>();
            GameWorld.Place(GameAssets.Get().sink, 15, 13);

            Guest guest = SeatedGuest(world);
            Seat seat = guest.seat;
            Serve(guest, Dish.Fries);
            guest.state.Bladder = guest.state.BladderSize * 0.6f;

            Until(world, () => Doing<Pissing>(guest), 15);
            Assert.NotNull(guest.unfinishedMeal);
            Assert.True(toilet.poop.selectedPoop > 0);
            Until(world, () => Doing<Washhands>(guest), 15);
            Assert.True(guest.state.Bladder <= 0);
            Until(world, () => Doing<ReturnToConsumable>(guest), 15);
            Until(world, () => Doing<Eating>(guest), 15);
            Assert.Same(seat, guest.seat);
            Assert.True(guest.state.IsSitting);

            // The rest of the meal is eaten and paid.
            Until(world, () => Doing<LeaveRestaurant>(guest), 30);
            Assert.Equal(1, GuestManager.Instance.totalGuestsServer);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void PastTheLimitTheGuestSoilsTheFloorAndStaffAreAskedToSweepIt()
    {
        using (var world = GameWorld.NewGame())
        {
            Restaurant(Dish.Fries, 13, 12);

            // No toilet: past 110 % of the bladder the accident comes.
            Guest guest = SeatedGuest(world);
            Serve(guest, Dish.Fries);
            guest.state.Bladder = guest.state.BladderSize * 1.2f;
            Until(world, () => Doing<TakingShitOnFloor>(guest), 5);
            Assert.NotNull(guest.unfinishedMeal);

            Until(world, () => !Doing<TakingShitOnFloor>(guest), 20);
            Assert.True(guest.state.Bladder < 1);
            GridCell cell = Grid.Instance.CellFromWorldPoint(guest.transform.position);
            Dirt poop = UnityEngine.Object.FindObjectsOfType<Dirt>().Single(d => d.name.StartsWith(GameAssets.Get().poopPrefab.name));
            Assert.True(poop.GetComponent<Interactable>().OrdersContainsType(typeof(Brooming)));

            // Then back to the meal.
            Until(world, () => Doing<Eating>(guest), 20);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- D4 gambling ----

    [Fact]
    public void AHappyGuestPlaysTheSlotMachineAndTheGamblingIncomeIsPaid()
    {
        using (var world = GameWorld.NewGame())
        {
            Restaurant(Dish.Fries, 13, 12);
            SlotMachine machine = GameWorld.Place(GameAssets.Get().slotMachine, 10, 11, 180).GetComponent<SlotMachine>();
            Assert.True(machine.GetComponent<Interactable>().OrdersContainsType(typeof(PlaySlotmachine)));

            Guest guest = SeatedGuest(world);
            Serve(guest, Dish.Fries);
            Until(world, () => Doing<PlaySlotmachine>(guest), 30);
            Assert.True(guest.stats.GeneralHappiness > 0.6f);
            Until(world, () => Doing<GamblingSlotMachine>(guest), 15);
            Assert.True(guest.gambled);
            Assert.True(machine.spinning);

            // Two spins of 3 each, then the guest leaves and the machine is offered again.
            Until(world, () => Doing<LeaveRestaurant>(guest), 50);
            Assert.Equal(6, MoneyManager.Instance.MoneyInventory[MoneyType.Gambling]);
            Assert.True(machine.GetComponent<Interactable>().OrdersContainsType(typeof(PlaySlotmachine)));
            Assert.Equal("", world.Errors);
        }
    }

    // ---- D5 the chair removed ----

    [Fact]
    public void AChairRemovedUnderAnEatingGuestMakesItFallAndDirtiesThePlate()
    {
        using (var world = GameWorld.NewGame())
        {
            Restaurant(Dish.Fries, 13, 12);
            GameObject chair = UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == "Chair(Clone)").gameObject;

            Guest guest = SeatedGuest(world);
            Seat seat = guest.seat;
            Plate plate = Serve(guest, Dish.Fries);
            world.Seconds(2);

            // The player deletes the chair (the Delete tool's handler).
            UnityEngine.Object.FindObjectOfType<ObjectPlacer>().RemoveItem(chair);
            world.Frames(1);
            Assert.True(guest.fallen);
            Assert.Null(seat.chair);
            Assert.Equal(PlateState.Dirty, plate.plateState);
            Assert.False(Doing<Eating>(guest));

            // The dish served is paid; once up again the guest cannot return to a seat without a
            // chair, so it leaves.
            Assert.Equal(8, MoneyManager.Instance.MoneyInventory[MoneyType.Food]);
            Until(world, () => Doing<LeaveRestaurant>(guest), 10);
            Assert.False(guest.fallen);
            Assert.Null(guest.unfinishedMeal);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- D6 inspecting a guest ----

    /// <summary> The mouse over that world point (aimed twice, once the camera has settled). </summary>
    static void MouseOverWorld(GameWorld world, Vector3 point)
    {
        for (int i = 0; i < 2; i++)
            world.MouseOverWorld(point, 15);
    }

    [Fact]
    public void HoveringAGuestShowsItsMoodAndAClickOpensItsWindowWithThoughts()
    {
        using (var world = GameWorld.NewGame())
        {
            Restaurant(Dish.Fries, 13, 12);
            Guest guest = SeatedGuest(world);
            GuestUI ui = guest.GetComponent<GuestUI>();

            // Above the chair's back, so the guest is the nearest thing under the mouse.
            MouseOverWorld(world, guest.transform.position + Vector3.up * 1.5f);
            Assert.Equal(InteractableType.Guest, MouseInput.IsInteractable());
            Assert.True(ui.HappinessImage.gameObject.activeSelf);
            Assert.True(ui.DishWaitingObject.activeSelf);

            world.MouseClick();
            GuestWindow window = UnityEngine.Object.FindObjectsOfType<GuestWindow>().Single();
            Assert.Same(guest, window.guest);
            Assert.Equal(guest.data.name, window.GetComponent<WindowName>().windowName);
            Assert.Equal(guest.data.name, window.GetComponentInParent<Window>().headerText.text);
            string toughts = window.GetComponent<GuestContext>().toughtBox.text;
            Assert.Contains("\"", toughts);
            Assert.Equal(guest.data.toughts.Length, toughts.Split('"').Length / 2);

            // A second click on the guest keeps its one window; a click beside the guest opens
            // nothing more.
            MouseOverWorld(world, guest.transform.position + Vector3.up * 1.5f);
            world.MouseClick();
            Assert.Single(UnityEngine.Object.FindObjectsOfType<GuestWindow>());
            MouseOverWorld(world, guest.transform.position + new Vector3(0, 0, 2));
            world.MouseClick();
            Assert.Single(UnityEngine.Object.FindObjectsOfType<GuestWindow>());
            Assert.Equal("", world.Errors);
        }
    }
}
