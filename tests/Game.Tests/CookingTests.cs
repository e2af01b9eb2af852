using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Issue 12: each dish cooked by a waiter from ingredients in stock to a plate on a counter or a
/// filled glass, with the kitchen placed through ObjectPlacer and stocked through StorageManager,
/// and the recipe started through FoodOrderManager.AddRecipe as a guest's order does.
/// </summary>
public class CookingTests
{
    /// <summary>
    /// A room of cells 10..15 x 10..15 with its door at cell (13, 10), and a kitchen: a cabinet with
    /// the cutting board, a fryer, a shelf, a fridge, a stove, an oven, a mixer, four counters and a
    /// second cabinet; three plates, a glass, a wine glass, a pan, two of each ingredient and a waiter.
    /// </summary>
    static void Kitchen(bool stock = true)
    {
        GameWorld.PlacedRoom();
        GameAssets a = GameAssets.Get();
        GameWorld.Place(a.cabinet, 10, 10);
        GameWorld.Place(a.cuttingBoard, 10, 10);
        GameWorld.Place(a.counter, 11, 10);
        GameWorld.Place(a.deepFryer, 12, 10);
        GameWorld.Place(a.shelf, 14, 10);
        GameWorld.Place(a.fridge, 15, 10);
        GameWorld.Place(a.counter, 10, 12);
        GameWorld.Place(a.counter, 10, 13);
        GameWorld.Place(a.stove, 10, 15);
        GameWorld.Place(a.oven, 11, 15);
        GameWorld.Place(a.doughMixer, 12, 15);
        GameWorld.Place(a.counter, 13, 15);
        GameWorld.Place(a.cabinet, 15, 15);
        for (int i = 0; i < 3; i++)
            StorageManager.Instance.AddPlate(false);
        StorageManager.Instance.AddGlass(false);
        StorageManager.Instance.AddWineGlass(false);
        StorageManager.Instance.AddPan();
        if (stock)
            Stock(2);
        WaiterManager.Instance.BuyWaiter();
    }

    static void Stock(int each)
    {
        foreach (IngredientType type in Enum.GetValues(typeof(IngredientType)))
            StorageManager.Instance.ChangeIngredients(type, each);
        StorageManager.Instance.AddIngredients(Vector3.zero);
    }

    static GameWorld Start(bool stock = true)
    {
        GameWorld world = GameWorld.NewGame();
        Kitchen(stock);
        world.Seconds(1);
        return world;
    }

    /// <summary> Plates of that dish set down on a counter. </summary>
    static int OnCounters(Dish dish)
    {
        return UnityEngine.Object.FindObjectsOfType<Plate>().Count(p => p.plateState == PlateState.Food && p.foodType == dish
            && p.transform.parent != null && p.transform.parent.GetComponentInParent<Counter>() != null);
    }

    static int InStock(IngredientType type)
    {
        return UnityEngine.Object.FindObjectsOfType<Ingredient>().Count(i => i.ingredientType == type);
    }

    static Waiter TheWaiter()
    {
        return UnityEngine.Object.FindObjectOfType<Waiter>();
    }

    /// <summary> The dish's recipe started and run for the seconds given: it is finished with one plate of it on a counter. </summary>
    static void CookedAndPlated(GameWorld world, Dish dish, float seconds)
    {
        RecipeBase recipe = FoodOrderManager.Instance.AddRecipe(dish);
        world.Seconds(seconds);
        Assert.True(recipe.finished);
        Assert.Equal(1, OnCounters(dish));
    }

    /// <summary> Runs frame by frame, up to the seconds given, until the waiter holds that item; whether it did. </summary>
    static bool UntilCarried(GameWorld world, int item, float seconds)
    {
        bool carried = false;
        for (int i = 0; i < seconds * 30 && !carried; i++)
        {
            world.Frames(1);
            carried = TheWaiter().plateCarrier.type == item;
        }
        return carried;
    }

    [Fact]
    public void TwoFriesAreCutFriedInBothBasketsAndPlatedOnCounters()
    {
        using (var world = Start())
        {
            Assert.Equal(2, InStock(IngredientType.Patatoes));
            RecipeBase first = FoodOrderManager.Instance.AddRecipe(Dish.Fries);
            RecipeBase second = FoodOrderManager.Instance.AddRecipe(Dish.Fries);
            world.Seconds(45);

            Assert.True(first.finished && second.finished);
            Assert.Equal(0, InStock(IngredientType.Patatoes));
            Assert.Equal(2, OnCounters(Dish.Fries));
            Assert.Equal(0.5f, UnityEngine.Object.FindObjectsOfType<Plate>().First(p => p.foodType == Dish.Fries && p.plateState == PlateState.Food).foodQuallity);
            // The board is back on its station and both baskets offer frying again.
            Assert.Equal(CarrieableItemType.None, (int)TheWaiter().plateCarrier.type);
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Basket>().Count(b => b.GetComponent<Interactable>().OrdersContainsType(typeof(StartFryer))));
            Assert.Equal("", world.Errors);
        }
    }

    /// <summary>
    /// The kitchen objects offer each alternative at once: a basket both fryings, an oven both
    /// bakes, the cutting board the three cuts. Without stock a recipe hands out nothing; a
    /// delivery lets it start.
    /// </summary>
    [Fact]
    public void EquipmentOffersEveryAlternativeAndNothingStartsWithoutStock()
    {
        using (var world = Start(false))
        {
            Interactable basket = UnityEngine.Object.FindObjectOfType<Basket>().GetComponent<Interactable>();
            Assert.True(basket.OrdersContainsType(typeof(StartFryer)) && basket.OrdersContainsType(typeof(StartChicken)));
            Interactable oven = UnityEngine.Object.FindObjectOfType<Furnace>().GetComponent<Interactable>();
            Assert.True(oven.OrdersContainsType(typeof(PutDoughInOven)) && oven.OrdersContainsType(typeof(PutPizzaInOven)));
            Assert.True(UnityEngine.Object.FindObjectOfType<CuttingBoard>().GetComponent<Interactable>().OrdersContainsType(typeof(CutFood)));

            RecipeBase fries = FoodOrderManager.Instance.AddRecipe(Dish.Fries);
            Waiter waiter = TheWaiter();
            Assert.Null(fries.GetOrders(waiter));
            world.Seconds(5);
            Assert.False(fries.finished);
            Assert.Equal(0, OnCounters(Dish.Fries));

            Assert.Null(OrderManager.Instance.RequestOrder(typeof(StartFryer), waiter, true));
            Stock(1);
            world.Seconds(1);
            Assert.IsType<GetIngredient>(waiter.currentActivity);
            world.Seconds(30);
            Assert.Equal(1, OnCounters(Dish.Fries));
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void NuggetsAreCutFromChickenFriedAndPlated()
    {
        using (var world = Start())
        {
            CookedAndPlated(world, Dish.Nuggets, 30);
            Assert.Equal(1, InStock(IngredientType.Chicken));
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void PizzaIsMixedToppedWithTomatoBakedAndPlated()
    {
        using (var world = Start())
        {
            // While the pizza bakes, the oven's Move is refused.
            Furnace oven = UnityEngine.Object.FindObjectOfType<Furnace>();
            RecipeBase recipe = FoodOrderManager.Instance.AddRecipe(Dish.Pizza);
            for (int i = 0; i < 50 * 30 && !oven.foodInOven; i++)
                world.Frames(1);
            // (the oven's top at the back, past the waiter standing in front of it)
            world.MouseOverWorld(oven.transform.position + new Vector3(0, 1, 0.45f));
            world.MouseClick();
            world.Click("Canvas/ObjectMenus/Oven/Move");
            Assert.NotEqual(PlacementMode.ItemMoving, ObjectManager.placementMode);
            world.Seconds(50);
            Assert.True(recipe.finished);
            Assert.Equal(1, OnCounters(Dish.Pizza));
            Assert.Equal(1, InStock(IngredientType.Flour));
            Assert.Equal(1, InStock(IngredientType.Tomatoes));
            // Dough quality 0.25 (slider 0.5 / 2) and the oven's 0.25 on top.
            Assert.Equal(0.5f, UnityEngine.Object.FindObjectsOfType<Plate>().First(p => p.foodType == Dish.Pizza).foodQuallity);
            Assert.Equal("", world.Errors);
        }
    }

    /// <summary>
    /// The pan goes from the cabinet onto the stove, the steak is cooked and waits in the pan,
    /// which offers it to an empty plate (the step the serving chain takes) and to a burger.
    /// </summary>
    [Fact]
    public void SteakIsCookedInAPanOnTheStoveAndOfferedToAPlate()
    {
        using (var world = Start())
        {
            RecipeBase steak = FoodOrderManager.Instance.AddRecipe(Dish.Steak);
            world.Seconds(22);

            Assert.True(steak.finished);
            Pan pan = UnityEngine.Object.FindObjectOfType<Stove>().GetComponentInChildren<Pan>();
            Assert.NotNull(pan);
            Assert.Equal(1, InStock(IngredientType.Steak));
            Assert.True(pan.GetComponent<Interactable>().OrdersContainsType(typeof(CollectSteak)));
            Assert.True(pan.GetComponent<Interactable>().OrdersContainsType(typeof(MakeBurger)));
            Assert.Equal(new[] { typeof(GetPlate), typeof(CollectSteak) },
                OrderManager.Instance.RequestOrder(typeof(CollectSteak), TheWaiter()).Select(o => o.testActivity.GetType()));
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void BurgerIsASteakOnAnOvenBakedBun()
    {
        using (var world = Start())
        {
            CookedAndPlated(world, Dish.Burger, 58);
            Assert.Equal(1, InStock(IngredientType.Steak));
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void ChickenIsCookedInAPanWithWineAndPlated()
    {
        using (var world = Start())
        {
            CookedAndPlated(world, Dish.Chicken, 34);
            Assert.Equal(1, InStock(IngredientType.Chicken));
            Assert.Equal(1, InStock(IngredientType.Wine));
            Assert.Equal("", world.Errors);
        }
    }

    /// <summary>
    /// Soup (the drink Dish.Beer): a cut tomato in the pan; the soup then fills a glass from the
    /// cabinet (with no guest to take it, the waiter's clean-up dirties it afterwards).
    /// </summary>
    [Fact]
    public void SoupIsCookedFromTomatoAndFillsAGlass()
    {
        using (var world = Start())
        {
            RecipeBase soup = FoodOrderManager.Instance.AddRecipe(Dish.Beer);
            bool filled = UntilCarried(world, CarrieableItemType.Glass.Full, 25);

            Assert.True(soup.finished);
            Assert.True(filled);
            Assert.Equal(1, InStock(IngredientType.Tomatoes));
            Pan pan = UnityEngine.Object.FindObjectOfType<Stove>().GetComponentInChildren<Pan>();
            Assert.True(pan.GetComponent<Interactable>().OrdersContainsType(typeof(StartTomatoSoup)));
            Assert.Equal("", world.Errors);
        }
    }

    /// <summary> Wine: a wine glass from the cabinet filled from a bottle on the shelf. </summary>
    [Fact]
    public void WineFillsAWineGlassFromABottleOnTheShelf()
    {
        using (var world = Start())
        {
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Ingredient>().Count(i => i.GetComponent<Interactable>().OrdersContainsType(typeof(FillWineGlass))));
            RecipeBase wine = FoodOrderManager.Instance.AddRecipe(Dish.Wine);
            Assert.Equal(Dish.Wine, wine.dish);
            bool filled = UntilCarried(world, CarrieableItemType.WineGlass.Full, 15);

            Assert.True(filled);
            Assert.True(wine.finished);
            Assert.Equal(1, InStock(IngredientType.Wine));
            Assert.Equal(1, StorageManager.Instance.ingredientInventory[IngredientType.Wine]);
            Assert.Equal("", world.Errors);
        }
    }

    /// <summary>
    /// A click on the oven or the mixer opens its slider menu; the slider sets the time it takes
    /// (cookTime or mixingTime x (slider + 0.5)) and the oven's quality bonus.
    /// </summary>
    [Fact]
    public void OvenAndMixerSettingsChangeThroughTheirContextMenus()
    {
        using (var world = Start(false))
        {
            world.ClickCell(11, 15);
            SliderContext menu = UnityEngine.Object.FindObjectsOfType<SliderContext>().Single(m => m.gameObject.activeInHierarchy);
            Assert.Equal("Bake time", menu.propertieName.text);
            Assert.Equal("15 s", menu.textValue.text);
            menu.slider.value = 1f;
            world.Frames(2);
            Furnace oven = UnityEngine.Object.FindObjectOfType<Furnace>();
            Assert.Equal(1f, ((RennoTo.SliderPanelData)oven.GetContextMenuData()).sliderValue);
            Assert.Equal("22.5 s", menu.textValue.text);

            world.ClickCell(12, 15);
            SliderContext mixerMenu = UnityEngine.Object.FindObjectsOfType<SliderContext>().Single(m => m.gameObject.activeInHierarchy && m != menu);
            Assert.Equal("Mix time", mixerMenu.propertieName.text);
            mixerMenu.slider.value = 0f;
            world.Frames(2);
            Assert.Equal("5 s", mixerMenu.textValue.text);
            DoughMixer mixer = UnityEngine.Object.FindObjectOfType<DoughMixer>();
            Assert.Equal(0f, mixer.data.sliderValue);

            // A click on a plain counter opens no menu.
            world.ClickCell(13, 15);
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<SliderContext>().Count(m => m.gameObject.activeInHierarchy));

            // Bread with a 5 s mix and a 22.5 s bake from the one flour in stock, plated on a
            // counter at quality 0 + 0.5.
            Stock(1);
            CookedAndPlated(world, Dish.Bread, 50);
            Assert.Equal(0, InStock(IngredientType.Flour));
            Plate plate = UnityEngine.Object.FindObjectsOfType<Plate>().First(p => p.foodType == Dish.Bread && p.plateState == PlateState.Food);
            Assert.Equal(0.5f, plate.foodQuallity);
            Assert.Equal("", world.Errors);
        }
    }
}
