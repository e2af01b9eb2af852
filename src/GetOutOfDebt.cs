/*
 * Completes once MoneyManager's balance is strictly positive, while progress stays fixed at zero
 * and the text shows the absolute balance.
 */
using UnityEngine;

public class GetOutOfDebt : Challange
{
    public GetOutOfDebt()
    {
    }

    public override ChallangeState GetState()
    {
        // A balance of exactly zero still counts as in progress.
        if (Singleton<MoneyManager>.Instance.money > 0)
        {
            return ChallangeState.Completed;
        }
        return ChallangeState.InProgress;
    }

    public override float GetProgress()
    {
        return 0;
    }

    public override string GetProgressText()
    {
        // A balance of -300 is shown as "300 剩余".
        return Mathf.Abs(Singleton<MoneyManager>.Instance.money) + " 剩余";
    }

    public override string GetChallange()
    {
        return "还债";
    }
}
