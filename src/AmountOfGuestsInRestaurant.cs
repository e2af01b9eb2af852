/// <summary>
/// Tracks progress toward a target number of restaurant guests as the ratio of GuestManager's guest
/// counter to the target, and reports completion once that ratio reaches 1.
/// </summary>
public class AmountOfGuestsInRestaurant : Challange
{
    private int amount;
    public AmountOfGuestsInRestaurant(int amount)
    {
        this.amount = amount;
    }

    public override ChallangeState GetState()
    {
        // A ratio slightly below 1 from float rounding still counts as complete, and any overshoot
        // past the target stays complete.
        if (UnityEngine.Mathf.Approximately(GetProgress(), 1.0f) || GetProgress() > 1.0f)
        {
            return ChallangeState.Completed;
        }
        return ChallangeState.InProgress;
    }

    public override float GetProgress()
    {
        // The cast gives float division, so 30 guests against a target of 40 yields 0.75 rather
        // than integer 0.
        return (float)Singleton<GuestManager>.Instance.amountOfGuest / amount;
    }

    public override string GetProgressText()
    {
        return Singleton<GuestManager>.Instance.amountOfGuest.ToString() + " / " + amount;
    }

    public override string GetChallange()
    {
        return "拥有 " + amount.ToString() + " 名客人光顾餐厅";
    }
}
