// GameAssets: dishes, ingredients, crockery, pans, dirt and the small effects.
using System;
using TypeReferences;
using UnityEngine;

public partial class GameAssets
{
    /// <summary>
    /// One DishItem per Dish, in Dish order. Equipment is filled in by BuildItems, once the items
    /// exist.
    /// </summary>
    void BuildDishes()
    {
        // The loop below and the glass lookups index this array by (int)Dish, so its order must be
        // the Dish order.
        dishItems = new DishItem[] {
            NewDish(Dish.Fries, typeof(FriesRecipe), 8, 15, UtillityType.Plate, IngredientType.Patatoes),
            NewDish(Dish.Pizza, typeof(PizzaRecipe), 15, 20, UtillityType.Plate, IngredientType.Flour, IngredientType.Tomatoes),
            NewDish(Dish.Steak, typeof(SteakRecipe), 20, 20, UtillityType.Plate, IngredientType.Steak),
            NewDish(Dish.Bread, typeof(BreadRecipe), 6, 10, UtillityType.Plate, IngredientType.Flour),
            NewDish(Dish.Burger, typeof(BurgerRecipe), 18, 20, UtillityType.Plate, IngredientType.Flour, IngredientType.Steak),
            NewDish(Dish.Nuggets, typeof(FriedChickenRecipe), 10, 15, UtillityType.Plate, IngredientType.Chicken),
            NewDish(Dish.Chicken, typeof(ChickenRecipe), 22, 20, UtillityType.Plate, IngredientType.Chicken, IngredientType.Wine),
            NewDish(Dish.Beer, typeof(Soup), 5, 10, UtillityType.Glass, IngredientType.Tomatoes),
            NewDish(Dish.Wine, typeof(WineRecipe), 8, 10, UtillityType.WineGlass, IngredientType.Wine),
        };
        // Pan dishes also need a pan.
        foreach (int i in new[] { (int)Dish.Steak, (int)Dish.Burger, (int)Dish.Chicken, (int)Dish.Beer })
            dishItems[i].utillitys = new UtillityType[] { dishItems[i].utillitys[0], UtillityType.Pan };
    }

    static DishItem NewDish(Dish dish, Type recipe, int price, float eatingTime, UtillityType crockery, params IngredientType[] ingredients)
    {
        // Each dish asset is named after its Dish value.
        DishItem item = Asset<DishItem>(dish.ToString());
        item.dish = dish;
        item.recipe = new ClassTypeReference(recipe);
        item.price = price;
        item.eatingTime = eatingTime;
        // Plate dishes add 10 to the bladder; glass and wine-glass drinks add 25.
        item.netBladderDelta = crockery == UtillityType.Plate ? 10 : 25;
        item.ingredients = ingredients;
        item.utillitys = new UtillityType[] { crockery };
        item.equipment = new Item[0];
        item.ingredientsImages = new Texture2D[0];
        // The icon texture is the dish name plus "Icon", for example "PizzaIcon".
        item.icon = Tex(dish + "Icon");
        return item;
    }

    void BuildKitchenObjects()
    {
        // Costs and prefabs are indexed by IngredientType, covering the values 0 to 5.
        int[] costs = { 2, 2, 2, 4, 5, 4 };
        ingredientPrefabs = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            GameObject go = Prefab(((IngredientType)i).ToString(), typeof(Ingredient), typeof(Interactable));
            Ingredient ingredient = go.GetComponent<Ingredient>();
            ingredient.ingredientType = (IngredientType)i;
            // Ingredient i gets the i-th carriable type counting from Flour.
            ingredient.type = CarrieableItemType.Ingredients.Flour + i;
            ingredient.cost = costs[i];
            ingredientPrefabs[i] = go;
        }

        // The plate: its contents are children, "Dough" and "Dirt" found by name, one Food per
        // Dish in Dish order.
        platePrefab = Prefab("Plate", typeof(Plate), typeof(Interactable));
        Plate plate = platePrefab.GetComponent<Plate>();
        Child(platePrefab, "Dough");
        Child(platePrefab, "Dirt");
        plate.pizzaRaw = Child(platePrefab, "PizzaRaw");
        plate.burgerbun = Child(platePrefab, "BurgerBun");
        // One Food child per DishItem, named after the DishItem, stored at the same index.
        plate.dishes = new Food[dishItems.Length];
        for (int i = 0; i < dishItems.Length; i++)
        {
            Food food = Child(platePrefab, dishItems[i].name, typeof(Food)).GetComponent<Food>();
            food.dish = dishItems[i];
            food.slices = new GameObject[] { Child(food.gameObject, "Slice") };
            plate.dishes[i] = food;
        }

        // The beer glass serves the Beer dish and the wine glass the Wine dish.
        beer = Glass("Beer", glasstypes.beerglass, dishItems[(int)Dish.Beer]);
        WineGlass = Glass("WineGlass", glasstypes.wineglass, dishItems[(int)Dish.Wine]);

        pan = Prefab("Pan", typeof(Pan), typeof(Interactable));
        Pan panScript = pan.GetComponent<Pan>();
        panScript.type = CarrieableItemType.Other.Pan;
        panScript.rawSteak = Child(pan, "RawSteak");
        panScript.cookedSteak = Child(pan, "CookedSteak");
        panScript.soup = Child(pan, "Soup");
        panScript.chicken = Child(pan, "Chicken");
        // Only the smoke child carries a component; the other pan children are plain objects.
        panScript.smoke = Child(pan, "Smoke", typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        CleanDishes = Prefab("CleanDishes", typeof(CleanDishes));
        CleanDishes.GetComponent<CleanDishes>().type = CarrieableItemType.CleanDishes;

        floorPoop = Prefab("FloorPoop", typeof(FloorPoop), typeof(MeshFilter));
        floorPoop.GetComponent<FloorPoop>().meshes = Meshes(3);

        dirtPrefab = DirtPrefab("Dirt", DirtType.Dirt);
        poopPrefab = DirtPrefab("Poop", DirtType.Poop);

        // Carriable items are the six ingredient prefabs, then the pan at index 6.
        carriebleItems = new GameObject[ingredientPrefabs.Length + 1];
        ingredientPrefabs.CopyTo(carriebleItems, 0);
        carriebleItems[ingredientPrefabs.Length] = pan;

        happyParticle = Particle("HappyParticle", false, false);
        sadParticale = Particle("SadParticle", false, false);
        particlePrefab = Particle("UIParticle", true, false);
        textParticlePrefab = Particle("TextParticle", true, true);
        moneyParticle = Particle("MoneyParticle", false, true);
        XpBubble = Prefab("XpBubble");
        LockUI = Prefab("LockUI");
        NoPath = Prefab("NoPath");
    }

    /// <summary>A glass with its drink (Beer) on a child renderer, as Glass and Beer read them.</summary>
    static GameObject Glass(string name, glasstypes type, DishItem drink)
    {
        // The Glass script holds the glass type and the drink dish.
        GameObject go = Prefab(name, typeof(Glass), typeof(Interactable));
        Glass glass = go.GetComponent<Glass>();
        glass.glasstype = type;
        glass.beer = drink;
        // The drink child gets a MeshRenderer and also carries the dish.
        GameObject liquid = Child(go, "Drink", typeof(Beer));
        Rend<MeshRenderer>(liquid);
        liquid.GetComponent<Beer>().dish = drink;
        return go;
    }

    /// <summary>
    /// Dirt.Update shows one of the meshes by level = dirt / (3 * dirtScoreRequired).
    /// </summary>
    static GameObject DirtPrefab(string name, DirtType type)
    {
        GameObject go = Prefab(name, typeof(Dirt), typeof(Interactable), typeof(MeshFilter));
        Dirt dirt = go.GetComponent<Dirt>();
        dirt.type = type;
        // Six meshes to choose from as the dirt level grows.
        dirt.dirts = Meshes(6);
        return go;
    }
}
