/*
 * Wine recipe with no required equipment. FindOrder asks only for FillWineGlass orders, without
 * the third argument, and returns that chain or null.
 */
using UnityEngine;

public class WineRecipe : RecipeBase
{
    public WineRecipe()
    {
        finalOrderType = typeof(FillWineGlass);
        dish = Dish.Wine;
    }

    public override Order[] FindOrder(StaffMember staffMember)
    {
        Order[] orders = null;

        orders = OrderManager.Instance.RequestOrder(typeof(FillWineGlass), staffMember);
        if (orders != null) return orders;

        return null;
    }
}
