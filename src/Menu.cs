using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Picks dishes for guests so that the share of orders per dish follows each dish's share of total
/// popularity, and saves the menu as dish id plus price.
/// </summary>
public class Menu : Singleton<Menu>, ISaveable
{
    /// <summary> Reference to the window that sets the menu </summary>
    public MenuWindow menuWindow;

    /// <summary> Contains all dishes on the menu </summary>
    [HideInInspector] public List<MenuDish> menu = new List<MenuDish>();
    /// <summary> Contains the dishes that are not available due to not having the required kitchen equipment </summary>
    List<MenuDish> unavailableDishes = new List<MenuDish>();
    [HideInInspector] public int TotalAmountOfDishes;

    /// <summary> The target ratio of dishes ordered </summary>
    /// Dictionary<Dish, targetRatio>
    Dictionary<Dish, float> targetOrderRatio = new Dictionary<Dish, float>();
    /// <summary> The ratio between the amount of times a dish has been ordered and the total amount of orders this month </summary>
    /// Dictionary<Dish, amoutOfTimesOrdered>
    Dictionary<Dish, float> currentRatio = new Dictionary<Dish, float>();
    /// <summary> dish, amountOfTimes </summary>
    Dictionary<Dish, int> orders = new Dictionary<Dish, int>();

    [HideInInspector] public MenuDish beer;
    [HideInInspector] public MenuDish wine;



    /// <summary>  The menu happiness will be (amount of dishes in menu / choiceHappinessMax) with more dishes equaling more happiness</summary>
    public int choiceHappinessMax;

    /// <summary>  The combined popularity of all dishes </summary>
    private float totalPopularity;

    /// <summary>  The amount of dished ordered in total </summary>
    private int totalOrders;


    /// <summary>
    /// Subscribed to the clock's DayDone event, so the order counts behind the current ratios
    /// restart every day despite the name.
    /// </summary>
    private void ResetMonth()
    {
        orders.Clear();

        totalOrders = 0;
    }

    #region Menu dishes

    /// <summary>  Add a new dish to the menu </summary>
    /// <param name="dish"> The menu dish to add to the menu</param>
    public void AddDishToMenu(MenuDish dish)
    {
        //don't add duplicates to the menu
        if (menu.Contains(dish) == true) { return; }

        menu.Add(dish);
    }

    /// <summary>  Check to see if an ingredient is on the menu </summary>
    /// <param name="ingredientType"> The type of ingredient we are looking for </param>
    /// <returns> True if the menu contains a dish with the given ingredient </returns>
    public bool ContainsIngredient(IngredientType ingredientType)
    {
        for (int i = 0; i < menu.Count; i++)
        {
            for (int j = 0; j < menu[i].dish.ingredients.Length; j++)
            {
                if (menu[i].dish.ingredients[j] == ingredientType)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>  Attempt to remove a menu dish from the menu </summary>
    /// <param name="dish"> The dish to remove from the menu </param>
    /// <returns> True if the menu contained the dish and we removed the dish</returns>
    public bool RemoveDishFromMenu(MenuDish dish)
    {
        if (unavailableDishes.Contains(dish))
        {
            unavailableDishes.Remove(dish);
        }

        if (menu.Contains(dish))
        {
            menu.Remove(dish);
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>  Gets a dish from the menu to serve </summary>
    /// <returns></returns>
    public MenuDish GetDish()
    {
        // Rebuilds both ratio tables before every pick, so popularity or menu changes take effect
        // on the next order.
        UpdateTargetOrderRatio();

        // Starts at float.MinValue so a dish is picked even when every dish is over its target and
        // all differences are negative.
        float biggestDifference = float.MinValue;
        MenuDish dish = null;

        foreach (KeyValuePair<Dish, float> kvp in targetOrderRatio)
        {

            float currentRatioFloat = 0;
            if (currentRatio.ContainsKey(kvp.Key))
            {
                currentRatioFloat = currentRatio[kvp.Key];
            }

            float difference;
            float ratio = kvp.Value;

            difference = ratio - currentRatioFloat;

            // Strict greater-than keeps the first dish on a tie, so the dictionary order decides
            // ties.
            if (difference > biggestDifference)
            {
                biggestDifference = difference;

                // A null result here, for a dish missing from menuWindow.dishes, leaves dish null
                // and leads to the random fallback below.
                dish = GetMenuDish(kvp.Key);
            }
        }


        // Only a dish chosen by ratio is counted in orders; the random fallback is not counted.
        if (dish != null)
        {
            if (orders.ContainsKey(dish.dish.dish) == false)
            {
                orders.Add(dish.dish.dish, 0);
            }

            orders[dish.dish.dish]++;
            totalOrders++;
        }
        else if (menu.Count > 0)
        {
            //debug if value screws up with menu updates
            Debug.LogError("菜单选择失败");
            return menu[Random.Range(0, menu.Count)];
        }

        return dish;
    }

    /// <summary>
    /// Example: popularities 1 and 3 give targets 0.25 and 0.75; after 4 orders of the first dish
    /// its current ratio is 1.0, so the second dish is picked next.
    /// </summary>
    private void UpdateTargetOrderRatio()
    {
        targetOrderRatio.Clear();

        // If every popularity sums to 0, each target becomes NaN or infinity and no difference
        // beats the comparison, so GetDish falls back to a random dish.
        float total = 0;
        for (int i = 0; i < menu.Count; i++)
        {
            total += menu[i].popularity;
        }

        //update ratio
        for (int i = 0; i < menu.Count; i++)
        {
            targetOrderRatio.Add(menu[i].dish.dish, menu[i].popularity / total);
        }


        currentRatio.Clear();
        foreach (var kvp in orders)
        {
            // totalOrders is never 0 here, because orders only has entries after GetDish has
            // counted at least one order.
            currentRatio.Add(kvp.Key, (float)kvp.Value / (float)totalOrders);
        }
    }

    /// <summary>  Gets the price of a dish </summary>
    /// <param name="dish"> The dish to get the price of </param>
    /// <returns> The price of the dish </returns>
    public int GetPrice(MenuDish dish)
    {
        return dish.price;
    }

    /// <summary>  Calculate the combined popularity of all dishes </summary>
    public void CalculateGeneralPopularity()
    {
        // Negative popularities are skipped so they cannot lower the total.
        totalPopularity = 0;

        for (int i = 0; i < menu.Count; i++)
        {
            if (menu[i].popularity < 0)
            {
                continue;
            }

            totalPopularity += menu[i].popularity;
        }
    }

    /// <summary>  Gets the price happiness of the menu </summary>
    /// <returns> The price happiness (-1 to 1) </returns>
    public float GetGeneralPriceHappiness()
    {
        // Each dish contributes (popularity - 0.5) * 0.65 and the result is the average; a
        // popularity of 1 gives 0.325, and an empty menu returns 0.
        float priceHappinessSum = 0;
        float dishCount = 0;

        for (int i = 0; i < menu.Count; i++)
        {
            priceHappinessSum += (menu[i].popularity - 0.5f) * 0.65f;
            dishCount++;
        }

        if (Mathf.Approximately(dishCount, 0))
        {
            return 0;
        }

        return priceHappinessSum / dishCount;
    }

    /// <summary>  Search for the menu dish of a dish </summary>
    /// <param name="dish"> The dish to search the menu dish for </param>
    /// <returns> The menu dish of the dish </returns>
    public MenuDish GetMenuDish(Dish dish)
    {
        // Searches every dish in the window, not just the ones on the menu, so it also resolves
        // dishes that are not yet added.
        for (int i = 0; i < menuWindow.dishes.Length; i++)
        {
            if (menuWindow.dishes[i].dish.dish == dish)
            {
                return menuWindow.dishes[i];
            }
        }
        return null;
    }

    /// <summary>  calculates the happiness depending on the amount of dishes on the menu </summary>
    /// <returns> The menu choice happiness (0 to 1) </returns>
    public float GetMenuChoiceHappiness()
    {
        //district 1 use 15, district 2 use 30, district 3 use 45
        return Mathf.Clamp01((float)menu.Count / (float)choiceHappinessMax);
    }

    #endregion

    private void Start()
    {
        //set the initial prices of the dishes
        for (int i = 0; i < menuWindow.dishes.Length; i++)
        {
            // Popularity is derived from the base price compared with the menu price and must be
            // set before the total below is summed.
            menuWindow.dishes[i].popularity = menuWindow.CalculateDishPopularity(menuWindow.dishes[i].dish.price, menuWindow.dishes[i].price, menuWindow.dishes[i]);
        }

        //set the popularity of dishes
        CalculateGeneralPopularity();

        Singleton<Clock>.Instance.DayDone += ResetMonth;
    }

    public void Save(GameDataWriter writer)
    {
        // Layout: count, then one (dish id, price) pair per entry; Load must read in the same
        // order.
        int menucount = menu.Count;

        writer.Write(menucount);

        for (int i = 0; i < menucount; i++)
        {
            writer.Write((int)menu[i].dish.dish);
            writer.Write(menu[i].price);
        }
    }

    public void Load(GameDataReader reader)
    {
        int menucount = reader.ReadInt();

        for (int i = 0; i < menucount; i++)
        {
            // The dish id must match an entry in menuWindow.dishes, otherwise dish is null and the
            // next line throws.
            MenuDish dish = GetMenuDish((Dish)reader.ReadInt());

                // Adds through the window's select-then-add flow, so the window and the menu stay
                // in step.
                Singleton<MenuWindow>.Instance.Select(dish.index);
                Singleton<MenuWindow>.Instance.AddToMenu();
            // The price is read only after the dish is added, matching the write order of id then
            // price.
            dish.price = reader.ReadInt();
        }

        //set the initial prices of the dishes
        for (int i = 0; i < menuWindow.dishes.Length; i++)
        {
            // Recomputed after loading because saved prices change each dish's popularity.
            menuWindow.dishes[i].popularity = menuWindow.CalculateDishPopularity(menuWindow.dishes[i].dish.price, menuWindow.dishes[i].price, menuWindow.dishes[i]);
        }
    }
}
