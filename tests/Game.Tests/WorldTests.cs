/*
 * Checks the systems around the restaurant by calling their singletons as the game's own callers
 * do, then reading state and UI text: dirt and hygiene, guest levels and land buying, month-end
 * reports and wages, the mafia visitor, scenario and challenge goals, guest happiness and ratings,
 * the tutorial's steps, warnings and placement hints, and the moving scenery. Most tests start a
 * plain level, build the room through GameWorld.PlacedRoom, set the clock, money or guests by hand
 * and advance frames or seconds until the effect shows. Loops that wait for an event are capped at
 * 30, 60 or 90 seconds, so an event that never comes fails its assertion instead of hanging. Each
 * test ends with world.Errors empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The world around the restaurant (issue 13): hygiene, happiness and reviews, the calendar, the
/// mafia guy, scenario goals, guest-count goals, the tutorial, messages and ambient life.
/// </summary>
public class WorldTests
{
    /// <summary> Ten guests who came in, standing in the room (no seat sought: Guest.Init not run). </summary>
    static void TenGuestsInside()
    {
        // i % 5 picks the column and i / 5 the row, so guests 0 to 4 stand on cells (10..14, 11)
        // and guests 5 to 9 on (10..14, 12); EnteredRestaurant marks each as counted inside.
        GuestSpawner spawner = Object.FindObjectOfType<GuestSpawner>();
        for (int i = 0; i < 10; i++)
        {
            Guest guest = spawner.InstantiateGuest();
            guest.transform.position = Grid.Instance.GetCell(10 + i % 5, 11 + i / 5).worldPosition;
            guest.EnteredRestaurant = true;
        }
    }

    [Fact]
    public void DirtGrowsByLevelAndSweepingGivesTheHygieneBack()
    {
        using (var world = GameWorld.NewGame())
        {
            // After the room is placed and two frames run, cell (12, 12) must be inside the
            // restaurant, (13, 12) is its neighbour and (3, 3) lies outside.
            GameWorld.PlacedRoom();
            world.Frames(2);
            GridCell cell = Grid.Instance.GetCell(12, 12);
            GridCell near = Grid.Instance.GetCell(13, 12);
            GridCell outside = Grid.Instance.GetCell(3, 3);
            Assert.True(cell.insideRestaurant);

            // As Agent.FollowPath calls it for each step; 10 is one dirt level (dirtScoreRequired):
            // inside a dirt object shows and the cell's hygiene drops; outside nothing.
            cell.AddDirt(10, DirtType.Dirt);
            // The same amount outside adds no dirt and makes no Dirt object, so exactly one exists
            // in the scene.
            outside.AddDirt(10, DirtType.Dirt);
            world.Frames(2);
            Assert.NotNull(HygeneManager.Instance.GetDirt(cell));
            Assert.Single(Object.FindObjectsOfType<Dirt>());
            Assert.Equal(10f, cell.stats.Dirt);
            Assert.True(cell.stats.Hygene < 0);
            Assert.Null(HygeneManager.Instance.GetDirt(outside));
            Assert.Equal(0f, outside.stats.Dirt);
            float hygene1 = cell.stats.Hygene;
            float general1 = HygeneManager.Instance.generalHygene;
            // 25 of 30: level 2, the object shows 25/30 of its meshes.
            cell.AddDirt(15, DirtType.Dirt);
            world.Frames(2);
            // The neighbour loses hygiene too, but less than the dirty cell, and generalHygene
            // rises above its earlier value.
            Assert.Equal(25f, cell.stats.Dirt);
            Assert.True(cell.stats.Hygene < hygene1);
            Assert.True(near.stats.Hygene < 0 && near.stats.Hygene > cell.stats.Hygene);
            Assert.True(HygeneManager.Instance.generalHygene > general1);
            Dirt dirt = HygeneManager.Instance.GetDirt(cell);
            Assert.Equal(25f / 30f, dirt.level, 3);
            // Six meshes: 25/30 shows the fifth.
            Assert.Same(dirt.dirts[4], dirt.GetComponent<MeshFilter>().sharedMesh);
            // Clamped at three levels.
            cell.AddDirt(100, DirtType.Dirt);
            // 25 + 100 would be 125; stats.Dirt stops at 30.
            Assert.Equal(30f, cell.stats.Dirt);

            // A sweep takes one level off; below the first level the object goes and the cell is
            // as clean as before.
            HygeneManager.Instance.RemoveDirt(cell);
            Assert.Equal(20f, cell.stats.Dirt);
            Assert.NotNull(HygeneManager.Instance.GetDirt(cell));
            // Three sweeps take the cell from 30 to 20, 10 and 0; two frames later the object is
            // gone and both the cell and its neighbour are back to 0 hygiene within four decimals.
            HygeneManager.Instance.RemoveDirt(cell);
            HygeneManager.Instance.RemoveDirt(cell);
            world.Frames(2);
            Assert.Null(HygeneManager.Instance.GetDirt(cell));
            Assert.Empty(Object.FindObjectsOfType<Dirt>());
            Assert.Equal(0f, cell.stats.Hygene, 4);
            Assert.Equal(0f, near.stats.Hygene, 4);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void TenGuestsInsideReachTheFirstLevelAndUnlockLandBuying()
    {
        using (var world = GameWorld.NewGame())
        {
            GameWorld.PlacedRoom();
            world.Frames(5);
            // Before any guests the BuyLand button is disabled.
            Assert.False(world.Find("Canvas/HUD/Build/BuyLand").GetComponent<UnityEngine.UI.Button>().enabled);

            TenGuestsInside();
            world.Frames(1);
            // Ten guests inside set both the current count and the maxGuests record to 10.
            Assert.Equal(10, GuestManager.Instance.amountOfGuest);
            Assert.Equal(10, GuestManager.Instance.maxGuests);

            // The levels window opens itself with the congratulations.
            world.Frames(5);
            Assert.NotNull(world.Find("Canvas/Windows/Window(Clone)/Levels/Panel/Congratulations"));
            Assert.Equal("10 / 10", world.Text("Canvas/Windows/Window(Clone)/Levels/Panel/Guests"));
            GoalPanel goals = world.Find("Canvas/Windows/Window(Clone)/Levels").GetComponent<GoalPanel>();
            // Closing the window that opened itself moves currentlevel to 1 and enables BuyLand
            // within five frames.
            world.Click("Canvas/Windows/Window(Clone)/DragBar/Close");
            world.Frames(5);
            Assert.Equal(1, goals.currentlevel);
            Assert.True(world.Find("Canvas/HUD/Build/BuyLand").GetComponent<UnityEngine.UI.Button>().enabled);

            // Windows open from the HUD as before once the self-opened one is closed.
            world.Click("Canvas/HUD/Management/Levels");
            world.Frames(5);
            Assert.Equal("Level 2", world.Text("Canvas/Windows/Window(Clone)/Levels/Panel/Level"));
            world.Click("Canvas/HUD/Management/Ingredients");
            world.Frames(5);
            Assert.NotNull(world.Find("Canvas/Windows/Window(Clone)/Ingredients"));
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void AtTheMonthsEndTheReportShowsItsFiguresAndTheMonthlyTablesReset()
    {
        using (var world = GameWorld.NewGame())
        {
            // The hired staff member is paid 100 at each month's turn; Speed3 makes 4 seconds
            // enough to pass the last day.
            world.Hire();
            world.Click("Canvas/HUD/Speed/Speed3");
            float money = MoneyManager.Instance.money;
            // Three guests this month, so the counter's reset to 0 at the turn can be seen.
            GuestManager.Instance.amountOfGuestInMonth = 3;

            // The last day of January: ten seconds of game time later it is the 1st of February.
            Clock.Instance.day = 31;
            world.Seconds(4);
            Assert.Equal("1", world.Text("Canvas/HUD/Date/Day"));
            Assert.Equal("二月", world.Text("Canvas/HUD/Date/Month"));
            // The report is of January; the wage is paid after it, into February's table.
            Assert.Equal("0", world.Text("Canvas/EndOfMonth/Expenses"));
            Assert.Equal(1f, world.Find("Canvas/EndOfMonth").GetComponent<CanvasGroup>().alpha, 2);
            // After the turn money is 100 lower and Expenses is -100, while the report shown reads
            // 0 expenses.
            Assert.Equal(money - 100, MoneyManager.Instance.money);
            Assert.Equal(0, GuestManager.Instance.amountOfGuestInMonth);
            Assert.Equal(-100, MoneyManager.Instance.Expenses);

            // Day 28 is February's last: the next turn shows -100 expenses, 0 income and -100
            // profit for February, and a second wage leaves money 200 below the start.
            Clock.Instance.day = 28;
            world.Seconds(4);
            Assert.Equal("三月", world.Text("Canvas/HUD/Date/Month"));
            Assert.Equal("-100", world.Text("Canvas/EndOfMonth/Expenses"));
            Assert.Equal("0", world.Text("Canvas/EndOfMonth/Income"));
            Assert.Equal("-100", world.Text("Canvas/EndOfMonth/Profit"));
            Assert.Equal(-100, MoneyManager.Instance.GetMoneyTypeAmount(MoneyType.StaffWages));
            Assert.Equal(money - 200, MoneyManager.Instance.money);

            // The report fades ten seconds after showing.
            world.Seconds(11);
            Assert.True(world.Find("Canvas/EndOfMonth").GetComponent<CanvasGroup>().alpha < 0.05f);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void MidMonthTheMafiaGuyComesInAsksAndTakesTen()
    {
        using (var world = GameWorld.NewGame())
        {
            // Day 14 to 15 at triple speed brings the mafia guy; the loops wait up to 30 seconds
            // for his window and up to 30 more for him to leave, and == null turns true once Unity
            // has destroyed him.
            GameWorld.PlacedRoom();
            world.Click("Canvas/HUD/Speed/Speed3");
            float money = MoneyManager.Instance.money;

            Clock.Instance.day = 14;
            world.Seconds(4);
            Assert.Equal("15", world.Text("Canvas/HUD/Date/Day"));
            MafiaGuy mafia = Object.FindObjectOfType<MafiaGuy>();
            Assert.NotNull(mafia);
            for (int i = 0; i < 30 && !Object.FindObjectOfType<MafiaGuyWindow>(); i++)
                world.Seconds(1);
            Assert.True(Grid.Instance.CellFromWorldPoint(mafia.transform.position).insideRestaurant);
            Assert.NotNull(world.Find("Canvas/Windows/Window(Clone)/MafiaGuy"));
            // No money changes while he asks; ten is gone by the time he has left.
            Assert.Equal(money, MoneyManager.Instance.money);
            for (int i = 0; i < 30 && mafia != null; i++)
                world.Seconds(1);
            Assert.True(mafia == null);
            Assert.Equal(money - 10, MoneyManager.Instance.money);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void TheMafiaGuyTakesAnObjectWhenTheMoneyIsShort()
    {
        using (var world = GameWorld.NewGame())
        {
            GameWorld.PlacedRoom();
            GameObject chair = GameWorld.Place(GameAssets.Get().chair, 12, 14);
            world.Frames(2);
            // GameWorld.Place returned the chair; with 5 money, less than the 10 he takes, the
            // mafia guy removes the chair instead and money stays at 5.
            MoneyManager.Instance.money = 5;

            Object.FindObjectOfType<GuestSpawner>().InstantiateMafia();
            MafiaGuy mafia = Object.FindObjectOfType<MafiaGuy>();
            // Up to 90 seconds for him to come, take the chair and leave.
            for (int i = 0; i < 90 && mafia != null; i++)
                world.Seconds(1);
            Assert.True(mafia == null);
            Assert.True(chair == null);
            Assert.Equal(5f, MoneyManager.Instance.money);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void ScenarioGoalsShowProgressAndAReachedGoalIsStoredAndAnnounced()
    {
        using (var world = new GameWorld())
        {
            // LasVegas is started from the scenario list; its goal window opens with the scenario.
            world.StartFromGameModes("Canvas/NewGameMenu/Scenarios", "Canvas/Scenarios/LasVegas");
            const string goals = "Canvas/ScenarioWindow/Scenario/";
            Assert.Equal("营收 500 块钱利润在一个月内", world.Text(goals + "Challenge2/Text"));
            Assert.Equal("500 剩余", world.Text(goals + "Challenge2/Progress"));
            // Out of debt already: 1000 in hand.
            Assert.NotNull(world.Find(goals + "Challenge1/Completed"));
            // Reached goals are stored in PlayerPrefs under the scenario name plus the challenge
            // index: LasVegas0, the first challenge, is already 1, and LasVegas1, the second, is
            // still 0.
            Assert.Equal(1, PlayerPrefs.GetInt("LasVegas0", 0));
            Assert.Equal(0, PlayerPrefs.GetInt("LasVegas1", 0));

            // Continue starts closing the window; the HUD's Goal button reopens it to read new
            // progress.
            world.Click(goals + "Continue");
            world.Seconds(1);
            Assert.True(ScenarioManager.Instance.ScenarioWindowBase.closing);

            // Food sold for 300, as Eating books it: progress, no goal yet.
            MoneyManager.Instance.ReceiveMoney(Vector3.zero, 300, MoneyType.Food);
            world.Click("Canvas/HUD/Management/Goal");
            world.Frames(2);
            // 300 of the 500 target: 200 remain and the bar fills 300 / 500 = 0.6.
            Assert.Equal("200 剩余", world.Text(goals + "Challenge2/Progress"));
            Assert.Equal(0.6f, world.Find(goals + "Challenge2/Bar").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
            Assert.Equal(ChallangeState.InProgress, ScenarioManager.Instance.currentScenario.challanges[1].state);
            world.Click(goals + "Continue");
            world.Seconds(1);

            // 550 in the month: the 500 goal is reached, stored, and the window opens again.
            MoneyManager.Instance.ReceiveMoney(Vector3.zero, 250, MoneyType.Food);
            // Within one second of reaching 550 the challenge completes, LasVegas1 becomes 1 and
            // the window reopens by itself; the third challenge then shows 250 remaining.
            world.Seconds(1);
            Assert.Equal(ChallangeState.Completed, ScenarioManager.Instance.currentScenario.challanges[1].state);
            Assert.Equal(1, PlayerPrefs.GetInt("LasVegas1", 0));
            Assert.False(ScenarioManager.Instance.ScenarioWindowBase.closing);
            Assert.NotNull(world.Find(goals + "Challenge2/Completed"));
            Assert.Equal("250 剩余", world.Text(goals + "Challenge3/Progress"));

            // Restart: the scenario again from its start.
            world.Click(goals + "Restart");
            world.Seconds(5);
            // Restart rebuilds the scenario: money is 1000 again and the second challenge is back
            // in progress with 500 remaining.
            Assert.Equal("1000 $", world.Text("Canvas/HUD/Money"));
            Assert.Equal("500 剩余", world.Text(goals + "Challenge2/Progress"));
            Assert.Equal(ChallangeState.InProgress, ScenarioManager.Instance.currentScenario.challanges[1].state);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void AGuestsHappinessFollowsItsCellsAndALeavingGuestPostsAReview()
    {
        using (var world = GameWorld.NewGame())
        {
            GameWorld.PlacedRoom();
            Guest guest = Object.FindObjectOfType<GuestSpawner>().InstantiateGuest();
            // Init sets the guest up; UpdateStats is then called by hand with cell (12, 12) each
            // time, so every sample uses the same cell.
            guest.Init();
            world.Frames(2);
            GridCell cell = Grid.Instance.GetCell(12, 12);
            // As Guest.Update samples the cell it stands on inside the restaurant.
            guest.stats.UpdateStats(guest.state, cell, cell.worldPosition);
            // The baseline decor and happiness for the comparisons below.
            float decor = guest.stats.Decor.Value;
            float happiness = guest.stats.GeneralHappiness.Value;

            // A plant beside the cell: more decor.
            GameWorld.Place(GameAssets.Get().plant, 13, 12);
            guest.stats.UpdateStats(guest.state, cell, cell.worldPosition);
            Assert.True(guest.stats.Decor.Value > decor);
            Assert.NotEqual(happiness, guest.stats.GeneralHappiness.Value);
            // A full bladder makes an unhappier guest.
            happiness = guest.stats.GeneralHappiness.Value;
            // A bladder at BladderSize gives a Bladder stat of 0 and lowers general happiness;
            // setting it back to 0 and sampling again keeps the full bladder out of what is posted
            // next.
            guest.state.Bladder = guest.state.BladderSize;
            guest.stats.UpdateStats(guest.state, cell, cell.worldPosition);
            Assert.Equal(0f, guest.stats.Bladder.Value);
            Assert.True(guest.stats.GeneralHappiness.Value < happiness);
            guest.state.Bladder = 0;
            guest.stats.UpdateStats(guest.state, cell, cell.worldPosition);

            // Leaving, as LeaveRestaurant.StartLeave does: a sample for the general happiness and
            // a review.
            world.Click("Canvas/HUD/Management/Reviews");
            const string reviews = "Canvas/Windows/Window(Clone)/Reviews/";
            float general = HappinessManager.Instance.generalHappiness;
            // SubmitHappiness feeds the general happiness, which has changed two seconds later;
            // UploadReview posts an entry with a name and a text for this happiness and raises the
            // NewReview hint to full alpha.
            GuestManager.Instance.SubmitHappiness(guest.stats);
            HappinessManager.Instance.UploadReview(guest.stats);
            world.Frames(2);
            Assert.Equal("Lavenia", world.Text(reviews + "Review/Name"));
            Assert.StartsWith("Great place. ", world.Text(reviews + "Review/Text"));
            Assert.Equal(1f, world.Find("Canvas/HUD/NewReview").GetComponent<HintBox>().targetAlpha);
            world.Seconds(2);
            Assert.NotEqual(general, HappinessManager.Instance.generalHappiness);

            // Within 120 s a review with about the same happiness is not posted; a much unhappier
            // one is.
            HappinessManager.Instance.UploadReview(guest.stats);
            world.Frames(1);
            Assert.Single(Object.FindObjectsOfType<Review>());
            GuestHappiness unhappy = guest.stats;
            unhappy.GeneralHappiness.Value = 0.1f;
            HappinessManager.Instance.UploadReview(unhappy);
            world.Frames(1);
            Assert.Equal(2, Object.FindObjectsOfType<Review>().Length);
            Assert.Equal("Laticia", world.Text(reviews + "Review/Name"));
            Assert.StartsWith("Never again. ", world.Text(reviews + "Review/Text"));
            // Six seconds later the hint's target alpha is 0.
            world.Seconds(6);
            Assert.Equal(0f, world.Find("Canvas/HUD/NewReview").GetComponent<HintBox>().targetAlpha);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void TheTutorialRunsEachStepInOrderToTheEnd()
    {
        using (var world = new GameWorld())
        {
            // The tutorial starts with 1200 money and a 12-second delivery time; each step is
            // recognised by the start of its text or its full text.
            world.StartFromGameModes("Canvas/NewGameMenu/Tutorial");
            const string text = "Canvas/TutorialWindow/Tutorial/Text";
            GameAssets assets = GameAssets.Get();
            Assert.Equal("1200 $", world.Text("Canvas/HUD/Money"));
            Assert.Equal(12f, StorageManager.Instance.DeliveryTimeSeconds, 3);

            Assert.StartsWith("按WASD键", world.Text(text));
            // Holding W, then Q, for two seconds each completes the first two steps.
            world.Hold(KeyCode.W, 2);
            Assert.StartsWith("按Q和E键", world.Text(text));
            world.Hold(KeyCode.Q, 2);
            Assert.StartsWith("屏幕右下角", world.Text(text));
            world.Click("Canvas/HUD/Speed/Speed2");
            // Two changes are not enough.
            world.Click("Canvas/HUD/Speed/Speed3");
            Assert.StartsWith("屏幕右下角", world.Text(text));
            // A third speed change plus a frame completes the speed step, and the button flasher
            // moves to the Walls button.
            world.Click("Canvas/HUD/Speed/Speed1");
            world.Frames(1);
            Assert.StartsWith("首先需要进行餐厅的室外布置", world.Text(text));
            Assert.Same(world.Find("Canvas/HUD/Build/Walls"), Tutorial.Instance.GetComponent<ButtonFlasher>().targetObject);

            // PlacedRoom completes the walls step at once.
            GameWorld.PlacedRoom();
            world.Frames(2);
            Assert.StartsWith("餐厅里需要放些设备", world.Text(text));
            world.Click("Canvas/HUD/Build/Items");
            // The bar counter's tile is found among the ItemTile objects by its item; the flasher
            // must point at that tile, and clicking it starts placing.
            ItemTile bar = Object.FindObjectsOfType<ItemTile>().First(t => t.item == assets.barCounter);
            Assert.Same(bar.gameObject, Tutorial.Instance.GetComponent<ButtonFlasher>().targetObject);
            world.ClickObject(bar.gameObject);
            world.Frames(1);
            Assert.StartsWith("按R键旋转物品", world.Text(text));
            // Two R presses complete the rotate step.
            world.Key(KeyCode.R);
            world.Key(KeyCode.R);
            Assert.StartsWith("现在要造一个吧台", world.Text(text));
            // Four bar counters on (10..13, 15) and then four stools on (10..13, 14) are placed
            // directly through GameWorld.Place.
            for (int i = 0; i < 4; i++)
                GameWorld.Place(assets.barCounter, 10 + i, 15);
            world.Frames(1);
            Assert.StartsWith("客人需要入座", world.Text(text));
            // The Items window, open since the bar, closed before the steps that use it start:
            // each points at the Items button and logs nothing.
            world.Click("Canvas/HUD/Build/Items");
            world.Seconds(1);
            GameObject items = world.Find("Canvas/HUD/Build/Items");
            for (int i = 0; i < 4; i++)
                GameWorld.Place(assets.barStool, 10 + i, 14);
            world.Frames(1);
            Assert.Equal("放置一个橱柜来存放盘子", world.Text(text));
            Assert.Same(items, Tutorial.Instance.GetComponent<ButtonFlasher>().targetObject);
            // Cabinet on (15, 15) and fryer on (15, 14); the cutting board then goes on the
            // cabinet's cell (15, 15), the shelf on (15, 13) and the dishwasher on (15, 12).
            GameWorld.Place(assets.cabinet, 15, 15);
            world.Frames(1);
            Assert.Equal("放置一个炸锅来炸薯条", world.Text(text));
            GameWorld.Place(assets.deepFryer, 15, 14);
            world.Frames(1);
            // Fries need the cutting board (the fryer takes cut potatoes): a step asks for it.
            Assert.Equal("在橱柜上放置一个砧板来切土豆", world.Text(text));
            Assert.Same(items, Tutorial.Instance.GetComponent<ButtonFlasher>().targetObject);
            GameWorld.Place(assets.cuttingBoard, 15, 15);
            world.Frames(1);
            Assert.Equal("建一个储物架来存放食材", world.Text(text));
            Assert.Same(items, Tutorial.Instance.GetComponent<ButtonFlasher>().targetObject);
            GameWorld.Place(assets.shelf, 15, 13);
            world.Frames(1);
            Assert.Equal("放个洗碗机来洗盘子", world.Text(text));
            Assert.Same(items, Tutorial.Instance.GetComponent<ButtonFlasher>().targetObject);
            GameWorld.Place(assets.dishwasher, 15, 12);
            world.Frames(1);
            Assert.Equal("需要一名员工来炸薯条。", world.Text(text));
            // Hire completes the staff step, and four Add clicks on potatoes complete the buying
            // step.
            world.Hire();
            world.Frames(1);
            Assert.StartsWith("打开配料界面，购买土豆。", world.Text(text));
            world.Click("Canvas/HUD/Management/Ingredients");
            for (int i = 0; i < 4; i++)
                world.Click("Canvas/Windows/Window(Clone)/Ingredients/Shop/Patatoes/Front/Add");
            world.Frames(1);
            Assert.StartsWith("现在有地方放盘子了", world.Text(text));
            world.Click("Canvas/HUD/Management/Crockery");
            // Six plates are bought; then the test waits up to 60 seconds for the next step's
            // text, and up to 60 more for the 4 potatoes to reach storage.
            for (int i = 0; i < 6; i++)
                world.Click("Canvas/Windows/Window(Clone)/Crockery/Plate/Add");
            for (int i = 0; i < 60 && !world.Text(text).StartsWith("土豆到货了以后"); i++)
                world.Seconds(1);
            Assert.StartsWith("土豆到货了以后", world.Text(text));
            // The delivery clears the potato order; the potato step stays done.
            for (int i = 0; i < 60 && StorageManager.Instance.ingredientInventory[IngredientType.Patatoes] == 0; i++)
                world.Seconds(1);
            Assert.Equal(4, StorageManager.Instance.ingredientInventory[IngredientType.Patatoes]);
            Assert.StartsWith("土豆到货了以后", world.Text(text));
            // Adding the first dish from the Menu window completes the menu step.
            world.Click("Canvas/HUD/Management/Menu");
            world.Click("Canvas/Windows/Window(Clone)/Menu/Dishes/Dish(Clone)");
            world.Click("Canvas/Windows/Window(Clone)/Menu/Recipe/AddToMenu");
            Assert.StartsWith("你的餐厅现在可以开门营业了", world.Text(text));
            // Serving is the guests' and staff's job (issues 10, 11): four served guests counted.
            GuestManager.Instance.totalGuestsServer = 4;
            world.Frames(1);
            Assert.StartsWith("手动买配料有点麻烦", world.Text(text));
            // Repeat in the Ingredients window completes the repeat-buying step.
            world.Click("Canvas/HUD/Management/Ingredients");
            world.Click("Canvas/Windows/Window(Clone)/Ingredients/Repeat");
            world.Frames(1);
            Assert.Equal("放置一些装饰让客人高兴", world.Text(text));
            Assert.Same(world.Find("Canvas/HUD/Overlays/Decor"), Tutorial.Instance.GetComponent<ButtonFlasher>().targetObject);
            // Clicking the Decor overlay keeps the decor step open and moves the flasher to the
            // Items button; the plant on (11, 12) then completes it.
            world.Click("Canvas/HUD/Overlays/Decor");
            world.Frames(1);
            Assert.Equal("放置一些装饰让客人高兴", world.Text(text));
            Assert.Equal("", world.Errors);
            Assert.Same(items, Tutorial.Instance.GetComponent<ButtonFlasher>().targetObject);
            GameWorld.Place(assets.plant, 11, 12);
            world.Frames(1);
            Assert.StartsWith("增加满意度", world.Text(text));
            // Ten guests inside complete the last step; the window shows its final title and a
            // BackToMenu button.
            TenGuestsInside();
            world.Frames(2);
            Assert.Equal("恭喜！", world.Text("Canvas/TutorialWindow/Tutorial/Title"));
            Assert.NotNull(world.Find("Canvas/TutorialWindow/Tutorial/BackToMenu"));

            // The potato delivery set the delivery time back to the level's own
            // (StorageManager.AddIngredients); ContinuePlaying undoes the tutorial's 0.4 on the
            // time it finds.
            float delivery = StorageManager.Instance.DeliveryTimeSeconds;
            world.Click("Canvas/TutorialWindow/Tutorial/ContinuePlaying");
            Assert.False(Tutorial.Instance.tutorailEnabled);
            // Dividing by 0.4 is multiplying by 2.5: a delivery time d read just before becomes
            // 2.5 d, so 12 would become 30.
            Assert.Equal(delivery * 2.5f, StorageManager.Instance.DeliveryTimeSeconds, 3);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void AWarningShowsOneMessageAtATimeKeepsAHistoryAndPlacementHintsFollowTheMouse()
    {
        using (var world = GameWorld.NewGame())
        {
            // Fries on the menu and no plates: StorageManager warns every frame.
            Menu.Instance.AddDishToMenu(Menu.Instance.GetMenuDish(Dish.Fries));
            world.Frames(2);
            Assert.Equal("盘子不足", world.Text("Canvas/MessageBox/Message(Clone)/Text"));
            Assert.Equal("盘子不足", world.Text("Canvas/MessageHistory/Content/HistoryMessage(Clone)/Text"));
            // A second warning while one shows is dropped.
            RennoTo.MessageBox.Instance.ShowMessage("水槽数量不足", MessageType.Warning);
            world.Frames(1);
            // Dropped means no second Message and no second history entry: the history content
            // still has one child.
            Assert.Single(Object.FindObjectsOfType<Message>());
            Assert.Single(Object.FindObjectsOfType<MessageHistory>()[0].p.Cast<Transform>());

            // Gone after its two seconds; the next warning (no potatoes for the fries) takes its
            // place, and each text stays quiet for 30 s, then shows again.
            world.Seconds(4);
            // About 4 seconds in, the plate warning has gone and the ingredient warning shows,
            // with two history entries.
            Assert.Equal("配料不足", world.Text("Canvas/MessageBox/Message(Clone)/Text"));
            Transform history = Object.FindObjectOfType<MessageHistory>().p;
            Assert.Equal(2, history.childCount);
            world.Seconds(6);
            // About 10 seconds in nothing shows, as both texts are in their quiet time; at about
            // 32 seconds the plate warning is back as a third history entry.
            Assert.Empty(Object.FindObjectsOfType<Message>());
            world.Seconds(22);
            Assert.Equal("盘子不足", world.Text("Canvas/MessageBox/Message(Clone)/Text"));
            Assert.Equal(3, history.childCount);

            // A table outside the restaurant: the hint at the mouse says it must go inside.
            world.Click("Canvas/HUD/Build/Items");
            // Picking the table and clicking cell (5, 5) outside the room shows the placement hint
            // above half alpha; three seconds later it has faded below 0.1.
            world.Click("Canvas/Windows/Window(Clone)/Items/Restaurant/Table");
            world.ClickCell(5, 5);
            Assert.Equal("必须放在室内", world.Text("Canvas/PlacementHints/Text"));
            Assert.True(world.Find("Canvas/PlacementHints").GetComponent<CanvasGroup>().alpha > 0.5f);
            world.Seconds(3);
            Assert.True(world.Find("Canvas/PlacementHints").GetComponent<CanvasGroup>().alpha < 0.1f);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void AmbientLifeMovesAroundTheRestaurant()
    {
        using (var world = new GameWorld())
        {
            // The community link on the main menu prints its address (the stand-in's OpenURL).
            var output = new System.IO.StringWriter();
            // Console.Out is swapped for a StringWriter around the click and restored right after,
            // so the OpenURL line the link button prints can be checked.
            System.IO.TextWriter previous = System.Console.Out;
            System.Console.SetOut(output);
            world.Click("Canvas/MainMenu/Discord");
            System.Console.SetOut(previous);
            Assert.Contains("OpenURL: https://", output.ToString());

            world.StartNewGame();
            // A new game sets the frame rate target to 120 and shows the HUD at full alpha.
            Assert.Equal(120, Application.targetFrameRate);
            Assert.Equal(1f, world.Find("Canvas/HUD").GetComponent<CanvasGroup>().alpha);
            Cow[] cows = Object.FindObjectsOfType<Cow>();
            Assert.Equal(2, cows.Length);
            // Start positions and rotations of the two cows, the fish, the mill and the
            // Grahmophone plate are kept to compare after 20 seconds.
            Vector3[] cowsAt = cows.Select(c => c.transform.position).ToArray();
            Transform fish = Object.FindObjectOfType<Fish>().transform;
            Vector3 fishAt = fish.localPosition;
            Transform mill = Object.FindObjectOfType<Mill>().transform;
            Quaternion millAt = mill.rotation;
            Transform plate = Object.FindObjectOfType<Grahmophone>().plate;
            Quaternion plateAt = plate.localRotation;
            // A seagull spawned through RecordOptions starts within 0.2 of (15, 0, 15).
            Object.FindObjectOfType<RecordOptions>().SpawnStartingSeagul();
            world.Frames(1);
            Assert.True(Vector3.Distance(new Vector3(15, 0, 15), Object.FindObjectOfType<StartingSeagul>().transform.position) < 0.2f);

            world.Seconds(20);
            // At least one cow has moved, both stay within 5 of (11, 0, 11), and the fish, mill
            // and plate have all changed.
            Assert.True(cows.Select(c => c.transform.position).Where((p, i) => p != cowsAt[i]).Any());
            Assert.True(cows.All(c => Vector3.Distance(c.transform.position, new Vector3(11, 0, 11)) < 5));
            Assert.NotEqual(fishAt, fish.localPosition);
            Assert.NotEqual(millAt, mill.rotation);
            Assert.NotEqual(plateAt, plate.localRotation);
            // The seagull is gone 50 units on; cars pass on the road.
            Assert.Null(Object.FindObjectOfType<StartingSeagul>());
            Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "Car(Clone)");
            // A road set up with a negative Distance runs the other way and still takes its cars
            // off at the end: one at a time (one every 15 s or more, 5.8 s on the road).
            Object.FindObjectOfType<CarDispenser>().Distance = -29;
            world.Seconds(60);
            // At most one Car(Clone) is found after 60 seconds on the reversed road.
            Assert.True(Object.FindObjectsOfType<Transform>().Count(t => t.name == "Car(Clone)") <= 1);

            // The controls panel closes itself.
            world.Click("Canvas/Controls/Close");
            world.Frames(1);
            Assert.Empty(Object.FindObjectsOfType<ControllTutorail>());
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void ChallengeKindsCountTheirOwnIncomeAndGuests()
    {
        using (var world = GameWorld.NewGame())
        {
            GameWorld.PlacedRoom();
            // Four challenges built with their targets: 1000 from steak, 1600 from steak and
            // burger together, 2350 of food income and 10 guests inside.
            var steak = new MakeMoneyWithFood(1000, Dish.Steak);
            var steakAndBurger = new MakeMoneyWithFoods(1600, Dish.Steak, Dish.Burger);
            var food = new MakeMoneyWithType(2350, MoneyType.Food);
            var guests = new AmountOfGuestsInRestaurant(10);

            // A steak and a burger eaten, as Eating books them.
            MoneyManager.Instance.AddFoodMoney(800, Dish.Steak);
            // Each sale is booked both by dish and by money type, so the dish challenges and the
            // type challenge both count it.
            MoneyManager.Instance.ReceiveMoney(Vector3.zero, 800, MoneyType.Food);
            MoneyManager.Instance.AddFoodMoney(900, Dish.Burger);
            MoneyManager.Instance.ReceiveMoney(Vector3.zero, 900, MoneyType.Food);
            // Steak 800 of 1000 is 0.8; steak and burger 800 + 900 = 1700 reaches 1600 and
            // completes; food 1700 of 2350 is still in progress.
            Assert.Equal("800 / 1000", steak.GetProgressText());
            Assert.Equal(0.8f, steak.GetProgress(), 3);
            Assert.Equal(ChallangeState.InProgress, steak.GetState());
            Assert.Equal(ChallangeState.Completed, steakAndBurger.GetState());
            Assert.Equal(ChallangeState.InProgress, food.GetState());
            Assert.Equal("1700 / 2350", food.GetProgressText());

            // Five guests inside of ten: half way.
            GuestSpawner spawner = Object.FindObjectOfType<GuestSpawner>();
            // Five guests marked entered on cells (10..14, 12): 5 of 10 gives progress 0.5.
            for (int i = 0; i < 5; i++)
            {
                Guest guest = spawner.InstantiateGuest();
                guest.transform.position = Grid.Instance.GetCell(10 + i, 12).worldPosition;
                guest.EnteredRestaurant = true;
            }
            world.Frames(1);
            Assert.Equal(0.5f, guests.GetProgress(), 3);
            Assert.Equal("5 / 10", guests.GetProgressText());
            Assert.Equal(ChallangeState.InProgress, guests.GetState());

            // The month's end clears the month's food income.
            Clock.Instance.day = 31;
            world.Click("Canvas/HUD/Speed/Speed3");
            world.Seconds(4);
            // Day 31 at triple speed passes into the next month within 4 seconds, and the steak
            // tally starts again from 0.
            Assert.Equal("0 / 1000", steak.GetProgressText());
            Assert.Equal("", world.Errors);
        }
    }
}
