/*
 * Measures guests served this month against a float target, and completes when that ratio reaches
 * or passes 1.
 */
using UnityEngine;

public class GuestInMonthAmount : Challange
{
    private float amount;
    public GuestInMonthAmount(float amount)
    {
        this.amount = amount;
    }

    public override ChallangeState GetState()
    {
        // Approximately accepts a ratio that rounding leaves just under 1.
        if (Mathf.Approximately(GetProgress(), 1.0f) || GetProgress() > 1.0f)
        {
            return ChallangeState.Completed;
        }
        return ChallangeState.InProgress;
    }

    public override float GetProgress()
    {
        // Dividing by the float target gives a fractional ratio, for example 45 of 60 gives 0.75.
        return Singleton<GuestManager>.Instance.amountOfGuestInMonth / amount;
    }

    public override string GetProgressText()
    {
        return Singleton<GuestManager>.Instance.amountOfGuestInMonth.ToString() + " / " + amount;
    }

    public override string GetChallange()
    {
        return "接待 " + amount.ToString() + " 客人一个月内";
    }
}
