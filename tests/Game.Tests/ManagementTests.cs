/*
 * Plays a new game through GameWorld the way a player would, by clicking HUD and window paths,
 * placing shop tiles on cells and letting seconds or frames pass, then checks the game's
 * singletons and the shown texts. Each test opens its own world in a using block, so every world
 * is disposed when its test ends. Furniture is placed only after RoomWithNorthDoor, and tests that
 * place a Desk call UnlockAll first, because TheDeskOpensWithUnlockAll shows the desk locked in a
 * new game. Most tests end by requiring world.Errors to be empty, so any error text collected
 * during play fails them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Running the restaurant (issue 9): the menu and its prices, ingredient and crockery orders with
/// their deliveries, hiring, priorities and firing of staff, wages, the loan, research and unlocks.
/// </summary>
public class ManagementTests
{
    // ---- building as a player does ----

    /// <summary> The shop tile (page 0 Restaurant, 1 Kitchen, 2 Decor) placed on cell (x, z). </summary>
    static void Place(GameWorld world, int page, string tile, int x, int z)
    {
        world.PlaceFromShop(page, tile, x, z);
        world.MouseClick(1);
    }

    /// <summary> A left click on the waiter where it stands in that frame. </summary>
    static void ClickWaiter(GameWorld world, Waiter waiter)
    {
        // The position is read when the helper runs and the click follows at once, so a waiter on
        // the move is clicked where it stands now; the 1.5 offset raises the aim above the
        // transform's origin.
        world.MouseOverWorld(waiter.transform.position + Vector3.up * 1.5f, 0);
        world.MouseClick();
    }

    static float Money()
    {
        return MoneyManager.Instance.money;
    }

    /// <summary>
    /// Every path inside an open window starts with this prefix; the staff menu, for example, is
    /// reached as Win + "StaffContext(Clone)/...".
    /// </summary>
    const string Win = "Canvas/Windows/Window(Clone)/";

    /// <summary> The debug panel as a player opens it (F11 with Return held) and its UnlockAll. </summary>
    static void UnlockAll(GameWorld world)
    {
        // Return is held only around the F11 press and is released before the click, so no later
        // input finds it still down.
        EngineHost.SetKey(KeyCode.Return, true);
        world.Key(KeyCode.F11);
        EngineHost.SetKey(KeyCode.Return, false);
        world.Click(Win + "RecordOptions/UnlockAll");
    }

    /// <summary> The last day of January, so the month ends within the next 10 s of play. </summary>
    static void LastDayOfTheMonth()
    {
        // The wage and loan tests play 10.5 s after this call and expect the month count to have
        // reached 1.
        Clock.Instance.day = 31;
        Clock.Instance.totalTime = 0;
    }

    // ---- C1: the menu ----

    [Fact]
    public void MenuTakesADishOnlyWithItsNeedsAndItsPriceSetsThePopularity()
    {
        using (var world = GameWorld.NewGame())
        {
            // The shelf and the cabinet give the wine and wine-glass orders below somewhere to be
            // stored.
            world.RoomWithNorthDoor();
            Place(world, 1, "Shelf", 11, 14);
            Place(world, 1, "Cabinet", 14, 14);
            world.Click("Canvas/HUD/Management/Menu");
            MenuDish wine = MenuWindow.Instance.dishes[(int)Dish.Wine];
            world.ClickObject(wine.gameObject);
            Assert.Equal("Wine", world.Text(Win + "Menu/Recipe/DishName"));
            // 8 is wine's base price, and each price button moves it by one.
            Assert.Equal("8", world.Text(Win + "Menu/Recipe/Price"));

            // Refused: no wine in stock and no wine glass; both slots show their red border.
            world.Click(Win + "Menu/Recipe/AddToMenu");
            Assert.Empty(Menu.Instance.menu);
            Assert.True(MenuWindow.Instance.IngredientSlots.menuSlots[0].border.activeSelf);
            Assert.True(MenuWindow.Instance.OtherSlots.menuSlots[0].border.activeSelf);

            world.Click("Canvas/HUD/Management/Ingredients");
            world.Click(Win + "Ingredients/Shop/Wine/Front/Add");
            world.Click("Canvas/HUD/Management/Crockery");
            world.Click(Win + "Crockery/WineGlass/Add");
            world.Click(Win + "Crockery/WineGlass/Add");
            // 60 s is enough for one delivery: the ingredient test sees the truck at 31 s and the
            // stock in place by 56 s.
            world.Seconds(60);
            Assert.Equal("1", world.Text("Canvas/HUD/Management/Ingredients/Stock/Wine"));
            Assert.Equal("2", world.Text("Canvas/HUD/Management/Ingredients/Stock/WineGlasses"));

            world.Click("Canvas/HUD/Management/Menu");
            world.ClickObject(wine.gameObject);
            world.Click(Win + "Menu/Recipe/AddToMenu");
            Assert.Equal(new[] { wine }, Menu.Instance.menu);
            Assert.Equal("移出菜单", world.Text(Win + "Menu/Recipe/AddToMenu/Text"));
            Assert.False(MenuWindow.Instance.OtherSlots.menuSlots[0].border.activeSelf);

            // The popularities asserted here and for bread fit popularity = 1.4 − 0.9 × price /
            // base price: wine gives 0.5 at 8, 1.4 − 1.125 = 0.275 at 10, and 0.3875 at 9.
            Assert.Equal(0.5f, wine.popularity, 3);
            world.Click(Win + "Menu/Recipe/PriceUp");
            world.Click(Win + "Menu/Recipe/PriceUp");
            Assert.Equal("10", world.Text(Win + "Menu/Recipe/Price"));
            Assert.Equal(0.275f, wine.popularity, 3);
            world.Click(Win + "Menu/Recipe/PriceDown");
            Assert.Equal(9, wine.price);
            Assert.Equal(0.3875f, wine.popularity, 2);

            // The same button now takes wine off the menu, and its label switches back.
            world.Click(Win + "Menu/Recipe/AddToMenu");
            Assert.Empty(Menu.Instance.menu);
            Assert.Equal("添加至菜单", world.Text(Win + "Menu/Recipe/AddToMenu/Text"));
            // Errors gathers error text from the whole run, so an empty string means no error
            // occurred.
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void PricesStayBetweenZeroAndTwiceTheBaseAndGuestsOrderByPopularity()
    {
        using (var world = GameWorld.NewGame())
        {
            world.Click("Canvas/HUD/Management/Menu");
            MenuDish bread = MenuWindow.Instance.dishes[(int)Dish.Bread];
            world.ClickObject(bread.gameObject);
            // Bread's base price is 6, so six clicks reach the cap of 12 and the seventh is
            // refused with the hint below.
            for (int i = 0; i < 7; i++)
                world.Click(Win + "Menu/Recipe/PriceUp");
            Assert.Equal(12, bread.price);
            Assert.Equal("已达最大", PlacementHints.Instance.text.text);
            // 1.4 − 0.9 × 12 / 6 = −0.4; popularity drops below zero above 1.4 / 0.9, about 1.56
            // times the base price.
            Assert.Equal(-0.4f, bread.popularity, 3);
            // Twelve clicks bring the price from 12 down to 0, and the thirteenth checks the
            // floor, where popularity is 1.4.
            for (int i = 0; i < 13; i++)
                world.Click(Win + "Menu/Recipe/PriceDown");
            Assert.Equal(0, bread.price);
            Assert.Equal(1.4f, bread.popularity, 3);

            // Orders follow the shares of popularity: 1 to 3 gives 2 fries and 6 bread in 8.
            MenuDish fries = MenuWindow.Instance.dishes[(int)Dish.Fries];
            // The second add of bread is ignored, so the menu holds two dishes.
            Menu.Instance.AddDishToMenu(fries);
            Menu.Instance.AddDishToMenu(bread);
            Menu.Instance.AddDishToMenu(bread);
            Assert.Equal(2, Menu.Instance.menu.Count);
            // Popularity is set directly here, without changing the price; because the counts
            // below are exact, the test expects GetDish to split 8 picks in the 1 : 3 share with
            // no chance involved.
            fries.popularity = 1;
            bread.popularity = 3;
            var picks = Enumerable.Range(0, 8).Select(i => Menu.Instance.GetDish().dish.dish).ToList();
            Assert.Equal(2, picks.Count(d => d == Dish.Fries));
            Assert.Equal(6, picks.Count(d => d == Dish.Bread));
            // Removal returns true once, then false when the dish is no longer on the menu.
            Assert.True(Menu.Instance.RemoveDishFromMenu(fries));
            Assert.False(Menu.Instance.RemoveDishFromMenu(fries));
        }
    }

    // ---- C2: ingredients ----

    [Fact]
    public void IngredientOrderIsDeliveredToTheShelfPaidAndRepeated()
    {
        using (var world = GameWorld.NewGame())
        {
            world.RoomWithNorthDoor();
            Place(world, 1, "Shelf", 11, 14);
            float money = Money();
            world.Click("Canvas/HUD/Management/Ingredients");
            // Two potatoes and one flour make an order of 3, paid at 2 each on delivery, hence the
            // 6 below.
            world.Click(Win + "Ingredients/Shop/Patatoes/Front/Add");
            world.Click(Win + "Ingredients/Shop/Patatoes/Front/Add");
            world.Click(Win + "Ingredients/Shop/Flour/Front/Add");
            world.Click(Win + "Ingredients/Repeat");
            Assert.Equal("2", world.Text(Win + "Ingredients/Shop/Patatoes/Front/Count"));
            Assert.True(StorageManager.Instance.repeat);

            // A DeliveryTruck exists at 31 s, and 25 s later its load is in stock and paid for.
            world.Seconds(31);
            Assert.NotNull(Object.FindObjectOfType<DeliveryTruck>());
            world.Seconds(25);
            Assert.Equal("2", world.Text("Canvas/HUD/Management/Ingredients/Stock/Patatoes"));
            Assert.Equal("1", world.Text("Canvas/HUD/Management/Ingredients/Stock/Flour"));
            // Each unit is its own Ingredient object on the first shelf.
            Assert.Equal(3, StorageManager.Instance.shelfs[0].GetComponentsInChildren<Ingredient>().Length);
            Assert.Equal(money - 6, Money());
            // Repeat keeps the order, and the next truck brings it again.
            Assert.Equal(2, StorageManager.Instance.ingredientOrder[IngredientType.Patatoes]);
            // Another 30 s brings the repeated order, taking stock to 4 and spending 6 more.
            world.Seconds(30);
            Assert.Equal("4", world.Text("Canvas/HUD/Management/Ingredients/Stock/Patatoes"));
            Assert.Equal(money - 12, Money());
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void AFullStoreShowsTheCapacityCardAndMeatNeedsAFridge()
    {
        using (var world = GameWorld.NewGame())
        {
            world.RoomWithNorthDoor();
            Place(world, 1, "Shelf", 11, 14);
            world.Click("Canvas/HUD/Management/Ingredients");

            // No fridge: meat is refused and its card turns to the capacity side.
            world.Click(Win + "Ingredients/Shop/Steak/Front/Add");
            Assert.Equal(0, StorageManager.Instance.ingredientOrder[IngredientType.Steak]);
            // A few frames let the card turn before its back is read; with no fridge there is no
            // room for meat, so both numbers are 0.
            world.Frames(5);
            Assert.Equal("0 / 0", world.Text(Win + "Ingredients/Shop/Steak/Back/Capacity"));
            // The card turns back to its front within 3 s.
            world.Seconds(3);
            Assert.True(world.Find(Win + "Ingredients/Shop/Steak/Front").activeSelf);
            // An active front and a y rotation of 0 show that the card has turned all the way
            // back.
            Assert.Equal(0f, world.Find(Win + "Ingredients/Shop/Steak").transform.eulerAngles.y);

            // One shelf holds 18; the 19th is refused.
            for (int i = 0; i < 19; i++)
                world.Click(Win + "Ingredients/Shop/Tomatoes/Front/Add");
            // 18 tomatoes at 2 each make the 36 of ingredientPrice.
            Assert.Equal(18, StorageManager.Instance.ingredientOrder[IngredientType.Tomatoes]);
            Assert.Equal(36, StorageManager.Instance.ingredientPrice);
            world.Frames(5);
            Assert.Equal("18 / 18", world.Text(Win + "Ingredients/Shop/Tomatoes/Back/Capacity"));

            // Removing stops at 0.
            world.Click(Win + "Ingredients/Shop/Flour/Front/Remove");
            Assert.Equal(0, StorageManager.Instance.ingredientOrder[IngredientType.Flour]);

            // A fridge takes meat, ten at most.
            Place(world, 1, "Fridge", 14, 14);
            for (int i = 0; i < 11; i++)
                world.Click(Win + "Ingredients/Shop/Chicken/Front/Add");
            Assert.Equal(10, StorageManager.Instance.ingredientOrder[IngredientType.Chicken]);
            // Stocked meat counts too: once the ten are delivered, the fridge is full.
            world.Seconds(60);
            world.Click(Win + "Ingredients/Shop/Steak/Front/Add");
            Assert.Equal(0, StorageManager.Instance.ingredientOrder[IngredientType.Steak]);
        }
    }

    // ---- C3: crockery ----

    [Fact]
    public void CrockeryOrderFillsTheCabinetAndPlatesCanBeBoughtAtOnce()
    {
        using (var world = GameWorld.NewGame())
        {
            world.RoomWithNorthDoor();
            Place(world, 1, "Cabinet", 14, 14);
            float money = Money();
            world.Click("Canvas/HUD/Management/Crockery");
            // Two plates and a glass cost 15 once delivered, 5 a piece.
            world.Click(Win + "Crockery/Plate/Add");
            world.Click(Win + "Crockery/Plate/Add");
            world.Click(Win + "Crockery/Glass/Add");
            Assert.Equal(45, StorageManager.Instance.utillityPrice);
            world.Seconds(60);
            Cabinet cabinet = StorageManager.Instance.cabinets[0];
            Assert.Equal(2, cabinet.numPlates);
            Assert.Equal(1, cabinet.numGlasses);
            // The HUD shows the plate stock under the Ingredients stock group.
            Assert.Equal("2", world.Text("Canvas/HUD/Management/Ingredients/Stock/Plates"));
            Assert.Equal(money - 15, Money());

            // Instant buys reach the cabinet after one frame and cost 30 together, three times the
            // ordered price of a plate and a glass.
            Assert.True(StorageManager.Instance.BuyPlate());
            Assert.True(StorageManager.Instance.BuyGlass());
            world.Frames(1);
            Assert.Equal(3, cabinet.numPlates);
            Assert.Equal(2, cabinet.numGlasses);
            Assert.Equal(money - 45, Money());
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void CabinetsHoldSevenAndInstantBuysNeedMoneyAndRoom()
    {
        using (var world = GameWorld.NewGame())
        {
            world.RoomWithNorthDoor();
            // With no cabinet placed yet, an instant plate has nowhere to go.
            Assert.False(StorageManager.Instance.BuyPlate());
            Place(world, 1, "Cabinet", 14, 14);
            world.Click("Canvas/HUD/Management/Crockery");
            // Eight plates and a pan are 9 pieces, paid 45 at 5 each on delivery.
            for (int i = 0; i < 8; i++)
                world.Click(Win + "Crockery/Plate/Add");
            world.Click(Win + "Crockery/Pan/Add");
            float money = Money();
            world.Seconds(60);
            Cabinet cabinet = StorageManager.Instance.cabinets[0];
            // The eighth plate is paid for and not delivered; the pan does not count.
            Assert.Equal(7, cabinet.numPlates);
            Assert.Single(StorageManager.Instance.pans);
            Assert.Equal(money - 45, Money());

            // The cabinet is full at 7 plates, so the instant buy is refused and nothing is
            // charged.
            Assert.False(StorageManager.Instance.BuyPlate());
            Assert.Equal(money - 45, Money());

            // 10 is less than the price of an instant glass, so the buy is refused and the hint is
            // shown.
            MoneyManager.Instance.money = 10;
            Assert.False(StorageManager.Instance.BuyGlass());
            Assert.Equal("You can't afford that", PlacementHints.Instance.text.text);

            // Sold with the pan in it: a pan never put on a stove takes no stove pan off the count.
            world.Click("Canvas/HUD/Build/Delete");
            // Deleting the cabinet on its cell sells it with its contents; the pan entries left in
            // the list are destroyed or null by Unity's == test.
            world.ClickCell(14, 14);
            Assert.DoesNotContain(StorageManager.Instance.pans, p => p != null);
            Assert.Equal(0, KitchenManager.Instance.availablePans);
        }
    }

    // ---- C4: hiring ----

    [Fact]
    public void HiredWaitersAreRegisteredAndTakeWork()
    {
        using (var world = GameWorld.NewGame())
        {
            world.RoomWithNorthDoor();
            UnlockAll(world);
            // The Desk tile is locked in a new game, so UnlockAll comes first.
            Place(world, 0, "Desk", 12, 12);
            Waiter hired = world.Hire();
            Assert.NotNull(hired);

            // The Waiter tile of the staff window places one for its cost.
            float money = Money();
            // Placing a waiter costs 100, the same amount as one month's wage in the wage test.
            world.PlaceWaiter(11, 11);
            Assert.Equal(2, WaiterManager.Instance.waiters.Count);
            Assert.Equal(money - 100, Money());

            // Both take work: one researches at the desk.
            world.Seconds(5);
            // Within 5 s of play, one of the two waiters is found researching at the desk.
            Assert.Contains(WaiterManager.Instance.waiters, w => w.currentActivity is Reseaching);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- C5: priorities, firing, wages ----

    [Fact]
    public void AWaitersMenuSetsItsPrioritiesAndFiresIt()
    {
        using (var world = GameWorld.NewGame())
        {
            world.RoomWithNorthDoor();
            UnlockAll(world);
            Waiter waiter = world.Hire();
            ClickWaiter(world, waiter);
            StaffContext menu = Object.FindObjectOfType<StaffContext>();
            Assert.NotNull(menu);
            // Button 4 holds the research priority and starts at Normal.
            Assert.Equal("Reseaching: Normal", world.Text(Win + "StaffContext(Clone)/Reseaching/Normal"));

            // Research disallowed (left click twice: High, then Disallowed): a desk gets no researcher.
            world.ClickObject(menu.priorityButtons[4].gameObject);
            world.ClickObject(menu.priorityButtons[4].gameObject);
            Assert.Equal(Priotity.Disallowed, waiter.priorities[4]);
            Assert.Equal("Reseaching: Disallowed", world.Text(Win + "StaffContext(Clone)/Reseaching/Disallowed"));
            Place(world, 0, "Desk", 12, 12);
            world.Seconds(5);
            Assert.False(waiter.currentActivity is Reseaching);

            // Right click lowers: Disallowed, High; from Low it wraps to High.
            world.ClickObject(menu.priorityButtons[4].gameObject, PointerEventData.InputButton.Right);
            Assert.Equal(Priotity.High, waiter.priorities[4]);
            world.ClickObject(menu.priorityButtons[3].gameObject, PointerEventData.InputButton.Right);
            world.ClickObject(menu.priorityButtons[3].gameObject, PointerEventData.InputButton.Right);
            Assert.Equal(Priotity.High, waiter.priorities[3]);
            world.Seconds(5);
            // With research back at High, the waiter starts researching at the desk within 5 s.
            Assert.True(waiter.currentActivity is Reseaching);

            // Fired: a last wage, off the staff list, out through the exit.
            float money = Money();
            // Firing charges one last wage of 100 at once.
            world.Click(Win + "StaffContext(Clone)/Fire");
            Assert.True(waiter.fired);
            Assert.Equal(money - 100, Money());
            Assert.Empty(WaiterManager.Instance.waiters);
            Assert.True(waiter.currentActivity is GetFired);
            // After 30 s the waiter has left and its object is destroyed, which Unity's == null
            // reports as null.
            world.Seconds(30);
            Assert.True(waiter == null);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void WagesArePaidAtTheMonthsEnd()
    {
        using (var world = GameWorld.NewGame())
        {
            world.RoomWithNorthDoor();
            // Two waiters at 100 each make the 200 paid when the month turns.
            world.Hire();
            world.Hire();
            float money = Money();
            LastDayOfTheMonth();
            // 10.5 s of play carry the clock past day 31 into month 1.
            world.Seconds(10.5f);
            Assert.Equal(1, Clock.Instance.month);
            Assert.Equal(money - 200, Money());
        }
    }

    // ---- C6: loan ----

    [Fact]
    public void ALoanIsTakenAndRepaidAndChargedInterestAtTheMonthsEnd()
    {
        using (var world = GameWorld.NewGame())
        {
            // Three loans of 100 and one repayment leave 200 owed and 1200 in cash, starting from
            // 1000.
            world.Click("Canvas/HUD/Loan/TakeLoan");
            world.Click("Canvas/HUD/Loan/TakeLoan");
            world.Click("Canvas/HUD/Loan/TakeLoan");
            world.Click("Canvas/HUD/Loan/RepayLoan");
            Assert.Equal("200 $-", world.Text("Canvas/HUD/Loan/Loan"));
            Assert.Equal("每日利息：10 $", world.Text("Canvas/HUD/Loan/Interest"));
            Assert.Equal("1200 $", world.Text("Canvas/HUD/Money"));

            // The shown interest is 10, 5% of the 200 owed; when the month turns it is charged
            // once, leaving 1190.
            LastDayOfTheMonth();
            world.Seconds(10.5f);
            Assert.Equal(1190, Money());
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void TheLoanStopsAt3500AndRepayingNeedsALoanAndCash()
    {
        using (var world = GameWorld.NewGame())
        {
            // Repaying with nothing owed changes neither the loan nor the cash.
            world.Click("Canvas/HUD/Loan/RepayLoan");
            Assert.Equal(0, MoneyManager.Instance.loan);
            Assert.Equal(1000, Money());
            // 35 loans of 100 reach the 3500 cap, and the 36th is refused, leaving 4500 in cash.
            for (int i = 0; i < 36; i++)
                world.Click("Canvas/HUD/Loan/TakeLoan");
            Assert.Equal(3500, MoneyManager.Instance.loan);
            Assert.Equal(4500, Money());

            // A repayment needs the full 100 in cash: 99 is refused, while 100 brings the loan
            // down to 3400 and empties the cash.
            MoneyManager.Instance.money = 99;
            world.Click("Canvas/HUD/Loan/RepayLoan");
            Assert.Equal(3500, MoneyManager.Instance.loan);
            MoneyManager.Instance.money = 100;
            world.Click("Canvas/HUD/Loan/RepayLoan");
            Assert.Equal(3400, MoneyManager.Instance.loan);
            Assert.Equal(0, Money());
        }
    }

    // ---- C7: research ----

    [Fact]
    public void AWaiterResearchesTheSelectedEntryAtTheDesk()
    {
        using (var world = GameWorld.NewGame())
        {
            world.RoomWithNorthDoor();
            UnlockAll(world);
            Place(world, 0, "Desk", 12, 12);
            Waiter waiter = world.Hire();
            world.Click("Canvas/HUD/Management/Research");
            // Selecting the Kitchen entry shows its price of 100 and makes it the entry worked on
            // at the desk.
            world.Click(Win + "Research/Kitchen");
            Assert.Equal("100", world.Text(Win + "Research/Price"));
            ResearchButton kitchen = world.Find(Win + "Research/Kitchen").GetComponent<ResearchButton>();

            world.Seconds(20);
            Assert.True(waiter.currentActivity is Reseaching);
            // After 20 s only some progress is required, enough to show that work on this entry
            // has begun.
            Assert.True(kitchen.researchProgress > 0.01f);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- C8: unlocks ----

    [Fact]
    public void TheDeskOpensWithUnlockAll()
    {
        using (var world = GameWorld.NewGame())
        {
            world.Click("Canvas/HUD/Build/Items");
            GameObject desk = world.Find(Win + "Items/Restaurant/Desk");
            // A locked tile shows its Lock child, and clicking it starts no placement.
            Assert.True(desk.transform.Find("Lock").gameObject.activeSelf);
            world.Click(Win + "Items/Restaurant/Desk");
            Assert.Equal(PlacementMode.None, ObjectManager.placementMode);
            // Every dish is open from the start.
            Assert.All(MenuWindow.Instance.dishes, d => Assert.False(d.lockObject.activeSelf));

            UnlockAll(world);
            // UnlockAll records a best profit of 1000, well above the 50 at which the next test
            // sees the desk open.
            Assert.Equal(1000, RecordOptions.Instance.progression.maxProfit);
            world.Click("Canvas/HUD/Build/Items");
            Assert.False(desk.transform.Find("Lock").gameObject.activeSelf);
            world.Click(Win + "Items/Restaurant/Desk");
            Assert.NotEqual(PlacementMode.None, ObjectManager.placementMode);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void TheBestMonthlyProfitOpensTheLevels()
    {
        using (var world = GameWorld.NewGame())
        {
            Progression progression = RecordOptions.Instance.progression;
            // Receiving 49 counts toward this month's profit, and two frames let the progression
            // take it in.
            MoneyManager.Instance.ReceiveMoney(Vector3.zero, 49, MoneyType.Food);
            world.Frames(2);
            Assert.Equal(49, progression.maxProfit);
            ItemTile desk = ItemWindow.Instance.GetComponentsInChildren<ItemTile>(true).First(t => t.item.name == "Desk");
            Assert.True(desk.lockObject.activeSelf);

            // One more makes 50 and the desk opens, so its threshold lies above 49 and no higher
            // than 50.
            MoneyManager.Instance.ReceiveMoney(Vector3.zero, 1, MoneyType.Food);
            world.Frames(2);
            Assert.False(desk.lockObject.activeSelf);

            // A worse month later keeps what was reached.
            MoneyManager.Instance.SpendMoneyNoCheck(Vector3.zero, 30, MoneyType.StaffWages);
            world.Frames(2);
            Assert.Equal(50, progression.maxProfit);
            Assert.False(desk.lockObject.activeSelf);
        }
    }
}
