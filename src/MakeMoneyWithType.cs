using UnityEngine;

/// <summary>
/// Goal met once one kind of income (MoneyManager.MoneyInventory) reaches the target amount this
/// month.
/// </summary>
public class MakeMoneyWithType : Challange
{
    private float amount;
    private MoneyType type;

    public MakeMoneyWithType(float amount, MoneyType type)
    {
        this.amount = amount;
        this.type = type;
    }

    private float GetIncome()
    {
        return Singleton<MoneyManager>.Instance.MoneyInventory[type];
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
        return "营收 " + amount + " 块钱" + type + "收入在一个月内";
    }
}
