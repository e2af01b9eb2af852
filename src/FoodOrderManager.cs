using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Keeps the kitchen's recipe queue in step with the number of outstanding orders per dish and with
/// the equipment demand counts.
/// </summary>
public class FoodOrderManager : Singleton<FoodOrderManager>
{


    private List<RecipeBase> recipes = new List<RecipeBase>();

    private Dictionary<Dish, int> dishAmount = new Dictionary<Dish, int>();


    public DishItem[] dishItems;



    /// <summary>  Converts the type of dish into the recipe type and add's the recipe to the list </summary>
    /// <param name="dishType"></param>
    public RecipeBase AddRecipe(Dish dishType)
    {

        DishItem dishItem = null;
        for (int i = 0; i < dishItems.Length; i++)
        {
            if (dishItems[i].dish == dishType)
            {
                dishItem = dishItems[i];
                break;
            }
        }
        // Throws if the dish has no entry in dishItems, because dishItem stays null.
        if (dishItem.recipe.Type == null)
            return null;

        RecipeBase recipe = (RecipeBase)Activator.CreateInstance(dishItem.recipe);
        recipes.Add(recipe);

        //let the kitchen manager know we have a recipe that requires x equipment
        for (int i = 0; i < recipe.requiredEquipment.Count; i++)
        {
            KitchenEquipment equipment = recipe.requiredEquipment[i];

            // Each queued recipe adds one demand per equipment use; RemoveRecipe undoes exactly
            // these increments.
            KitchenManager.Instance.EquipmentProductionSpeed[equipment].orderAmount++;
        }


        //start tracking how many times we get a certain recipe added to the queue
        if (dishAmount.ContainsKey(dishType) == false)
        {
            dishAmount.Add(dishType, 1);
        }
        else
        {
            dishAmount[dishType]++;
        }

        //start tracking the time so we know how long this recipe takes to get fully picked up
        recipe.additionTime = Time.time;

        return recipe;
    }

    /// <summary>
    /// Trims surplus queued recipes whenever there are more recipes than outstanding orders for a
    /// dish, and never removes finished ones.
    /// </summary>
    private void Update()
    {
        foreach (KeyValuePair<Dish, int> kvp in dishAmount)
        {
            int recipeAmount = 0;
            for (int i = 0; i < recipes.Count; i++)
            {
                if (recipes[i].dish == kvp.Key)
                    recipeAmount++;

                // Removes unfinished recipes of this dish until the count matches; if only
                // finished ones remain, no recipe is removed and the loop ends.
                while (recipeAmount > kvp.Value)
                {
                    int before = recipeAmount;
                    for (int j = 0; j < recipes.Count; j++)
                    {
                        if (recipes[j].dish != kvp.Key || recipes[j].finished == true)
                            continue;

                        RemoveRecipe(recipes[j]);
                        recipeAmount--;

                        break;
                    }
                    if (recipeAmount == before)
                        break;
                }
            }
        }
    }

    /// <summary>  Lowers the amount of waiting dishes of the 'dish' type </summary>
    /// <param name="dish"></param>
    public void RemoveOrder(Dish dish)
    {
        if (dishAmount.ContainsKey(dish))
        {
            // The count is not clamped, so removing more orders than were added makes it negative.
            dishAmount[dish]--;
        }

        // Runs the trim at once so the queue shrinks in the same frame as the order is removed.
        Update();
    }


    /// <summary>  Removes a recipe from the list  </summary>
    /// <param name="recipe"></param>
    public void RemoveRecipe(RecipeBase recipe)
    {
        // The contains check stops the equipment counters from being lowered twice for the same
        // recipe.
        if (recipes.Contains(recipe))
        {
            recipes.Remove(recipe);

            for (int i = 0; i < recipe.requiredEquipment.Count; i++)
            {
                KitchenEquipment equipment = recipe.requiredEquipment[i];
                KitchenManager.Instance.EquipmentProductionSpeed[equipment].orderAmount--;
            }
        }
    }

    /// <summary>  Used to see how many dishes of type 'dish' are in the order list/queue  </summary>
    /// <param name="dish"></param>
    public int GetRecipeCount(Dish dish)
    {
        if (dishAmount.ContainsKey(dish))
        {
            return dishAmount[dish];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>  Gets the next 'needed' food item for a specified prep table worker  </summary>
    /// <param name="staffMember"></param>
    public Order[] GetOrder(StaffMember staffMember)
    {

        Order[] output = null;
        for (int i = 0; i < recipes.Count; i++)
        {
            if (recipes[i] == null)
                continue;

            output = recipes[i].GetOrders(staffMember);

            if (output == null)
            {

                continue;
            }

            else
            {
                // Records queue-to-first-pickup time only once per recipe, the first time any
                // worker gets an order from it.
                if (!recipes[i].cookingTimeSubmited)
                {
                    recipes[i].cookingTimeSubmited = true;
                    recipes[i].cookingTime = Time.time - recipes[i].additionTime;
                }
                return output;
            }
        }
        return output;
    }
}
