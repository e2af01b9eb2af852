/// <summary>
/// Goal met once one kind of income (MoneyManager.MoneyInventory) reaches the target amount this
/// month.
/// </summary>
public class MakeMoneyWithType : MakeMoneyWithFoods
{
    private MoneyType type;

    public MakeMoneyWithType(float amount, MoneyType type) : base(amount)
    {
        this.type = type;
    }

    protected override float GetIncome()
    {
        return Singleton<MoneyManager>.Instance.MoneyInventory[type];
    }

    public override string GetChallange()
    {
        return "营收 " + amount + " 块钱" + type + "收入在一个月内";
    }
}
