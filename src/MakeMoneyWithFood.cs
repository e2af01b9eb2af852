using UnityEngine;

/// <summary>
/// Goal met once one dish has brought in the target amount this month (MoneyManager.FoodTypeMoney).
/// </summary>
public class MakeMoneyWithFood : Challange
{
    private float amount;
    private Dish dish;

    public MakeMoneyWithFood(float amount, Dish dish)
    {
        this.amount = amount;
        this.dish = dish;
    }

    private float GetIncome()
    {
        return Singleton<MoneyManager>.Instance.FoodTypeMoney[dish].Total;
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
        return "用" + dish + "营收 " + amount + " 块钱在一个月内";
    }
}
