/*
 * Compares MoneyManager's profit with a float target, completing at or above it and reporting a
 * ratio clamped to the 0–1 range.
 */
using UnityEngine;

public class MakeMoney : Challange
{
    private float amount;
    public MakeMoney(float amount)
    {
        this.amount = amount;
    }

    public override ChallangeState GetState()
    {
        if (Singleton<MoneyManager>.Instance.Profit >= amount)
        {
            return ChallangeState.Completed;
        }
        return ChallangeState.InProgress;
    }

    public override float GetProgress()
    {
        // Profit close to zero reports exactly 0 progress.
        if (Mathf.Approximately(Singleton<MoneyManager>.Instance.Profit, 0.0f))
        {
            return 0;
        }
        // With a target of 500, a profit of 250 gives 0.5, a negative profit gives 0 and a profit
        // of 700 is capped at 1.
        return Mathf.Clamp01(Singleton<MoneyManager>.Instance.Profit / amount);
    }

    public override string GetProgressText()
    {
        // The absolute difference means a profit above the target shows the surplus, so 600
        // against 500 reads "100 剩余".
        return Mathf.Abs(amount - Singleton<MoneyManager>.Instance.Profit) + " 剩余";
    }

    public override string GetChallange()
    {
        return "营收 " + amount + " 块钱利润在一个月内";
    }
}
