/// <summary>
/// Goal met once one dish has brought in the target amount this month (MoneyManager.FoodTypeMoney).
/// </summary>
public class MakeMoneyWithFood : MakeMoneyWithFoods
{
    public MakeMoneyWithFood(float amount, Dish dish) : base(amount, dish)
    {
    }
}
