using UnityEngine;

/// <summary>
/// Goal met once the given dishes together have brought in the target amount this month. The
/// other income goals change only which income is counted (GetIncome) and the text.
/// </summary>
public class MakeMoneyWithFoods : Challange
{
    protected float amount;
    private Dish[] dishes;

    public MakeMoneyWithFoods(float amount, params Dish[] dishes)
    {
        this.amount = amount;
        this.dishes = dishes;
    }

    protected virtual float GetIncome()
    {
        float income = 0;
        for (int i = 0; i < dishes.Length; i++)
        {
            income += Singleton<MoneyManager>.Instance.FoodTypeMoney[dishes[i]].Total;
        }
        return income;
    }

    public override ChallangeState GetState()
    {
        if (GetIncome() >= amount)
        {
            return ChallangeState.Completed;
        }
        return ChallangeState.InProgress;
    }

    public override float GetProgress()
    {
        return Mathf.Clamp01(GetIncome() / amount);
    }

    public override string GetProgressText()
    {
        return GetIncome() + " / " + amount;
    }

    public override string GetChallange()
    {
        return "用" + string.Join("和", dishes) + "营收 " + amount + " 块钱在一个月内";
    }
}
