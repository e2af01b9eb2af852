using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks cash, the loan, per-category money for the current and previous day, and per-dish food
/// income.
/// </summary>
public class MoneyManager : Singleton<MoneyManager>, ISaveable
{

    public GameObject moneyParticle;

    public float money;
    public Dictionary<MoneyType, int> MoneyInventory = new Dictionary<MoneyType, int>();
    public Dictionary<MoneyType, int> LastMonth = new Dictionary<MoneyType, int>();

    public Dictionary<Dish, IncomeStat> FoodTypeMoney = new Dictionary<Dish, IncomeStat>();
    public Dictionary<Dish, IncomeStat> LastMonthFoodTypeMoney = new Dictionary<Dish, IncomeStat>();

    public int Profit { get; private set; }
    public int Income { get; private set; }
    public int Expenses { get; private set; }


    List<GameObject> moneyParticlePool = new List<GameObject>();

    public bool SandboxMode;

    public Color green;
    public Color red;

    //loans
    public int loan;
    public Text loanText;
    public Text dailyIntrestText;

    public SoundDef cash;

    public int totalFoodSold;
    public int totalFoodIncome;
    public int lastMonthFoodSold;
    public int lastmonthFoodIncome;



    protected override void Awake()
    {
        base.Awake();

        // Fills every MoneyType key with 0 before any spend or receive, which index the dictionary
        // directly.
        ResetMoneyInventoy();
        ResetFoodMoney();
    }

    private void Start()
    {
        // ChangeLoan(0) refreshes the interest text without changing the loan or cash.
        loanText.text = loan.ToString() + " $-";
        ChangeLoan(0);


        Singleton<Clock>.Instance.DayDone += ResetMoneyInventoy;
        Singleton<Clock>.Instance.DayDone += ResetFoodMoney;
    }

    void Update()
    {
        UpdateProfit();
    }


    /// <summary>  Save the current money inventory as last month and reset the current money inventory </summary>
    public void ResetMoneyInventoy()
    {
        // Copies are taken so that clearing the current tables does not clear last month's.
        LastMonth = new Dictionary<MoneyType, int>(MoneyInventory);
        LastMonthFoodTypeMoney = new Dictionary<Dish, IncomeStat>(FoodTypeMoney);
        lastmonthFoodIncome = totalFoodIncome;
        lastMonthFoodSold = totalFoodSold;
        totalFoodSold = 0;
        totalFoodIncome = 0;
        MoneyInventory.Clear();
        for (int i = 0; i < (int)MoneyType.COUNT; i++)
        {
            MoneyInventory.Add((MoneyType)i, 0);
        }

    }

    /// <summary>  Change the player's loan and cash </summary>
    /// <param name="delta"> The amount to change the loan by </param>
    public void ChangeLoan(int delta)
    {
        // Loan is capped by refusing any increase once it reaches 3500; one large delta can still
        // take it past 3500.
        if (loan >= 3500 && Mathf.Sign(delta) > 0)
        {
            return;
        }
        if (loan <= 0 && Mathf.Sign(delta) < 0)
        {
            return;
        }
        // Repayment needs at least 100 cash, but the delta is not limited to the cash on hand.
        if (delta < 0 && money < 100)
        {
            return;
        }

        loan += delta;

        loanText.text = loan.ToString() + " $-";

        //cash
        dailyIntrestText.text = "每日利息：" + ((int)(loan * 0.05f)).ToString() + " $";
        money += delta;
    }

    /// <summary>  Attempt to spend money </summary>
    /// <param name="amount"> The amount of money to spend </param>
    /// <returns> True if we can afford the transaction </returns>
    public bool SpendMoney(Vector3 location, int amount, MoneyType type = MoneyType.Other)
    {
        if (amount == 0) { return true; }

        // In sandbox mode the check still applies, though the money is not deducted.
        if (amount > money)
        {
            PlacementHints.Instance.SetText("You can't afford that");
            return false;
        }

        SpawnParticle(location, -amount);

        //the amount of money to 'spend' will be added to the negative value in the dictionary of its type
        if (SandboxMode == false)
        {
            money -= amount;
        }
        // The category is recorded even in sandbox mode, so statistics still show the spend.
        MoneyInventory[type] -= amount;

        return true;
    }

    /// <summary>  Spend money without checking if we can afford it </summary>
    /// <param name="amount"></param>
    public void SpendMoneyNoCheck(Vector3 location, int amount, MoneyType type = MoneyType.Other)
    {
        SpawnParticle(location, -amount);

        if (SandboxMode == false)
        {
            money -= amount;
        }
        MoneyInventory[type] -= amount;
    }
    #region getters

    public int GetMoneyTypeAmount(MoneyType type)
    {
        if (LastMonth == null)
        {
            return 0;
        }
        if (LastMonth.ContainsKey(type) == false)
        {
            return 0;
        }

        return LastMonth[type];
    }

    public IncomeStat GetFoodIncomeAmount(Dish dish)
    {
        if (LastMonthFoodTypeMoney == null)
        {
            return new IncomeStat(0, 0);
        }
        if (LastMonthFoodTypeMoney.ContainsKey(dish) == false)
        {
            return new IncomeStat(0, 0);
        }

        return LastMonthFoodTypeMoney[dish];
    }

    /// <summary>  Gets the current income from drinks, food and gambling </summary>
    /// <returns> </returns>
    public float GetCurrentIncome()
    {
        // Starts at 0f so the int sum is returned as a float.
        return 0f + MoneyInventory[MoneyType.Drink] + MoneyInventory[MoneyType.Food] + MoneyInventory[MoneyType.Gambling];
    }

    #endregion

    /// <summary>  This updates the profit variable with the profit this month </summary>
    /// <returns></returns>
    private void UpdateProfit()
    {
        int incomeCounter = 0;
        int expensesCounter = 0;

        foreach (KeyValuePair<MoneyType, int> kvp in MoneyInventory)
        {
            // Other and Crocery are left out of profit, income and expenses.
            if (kvp.Key == MoneyType.Other || kvp.Key == MoneyType.Crocery)
                continue;

            var Money = kvp.Value;

            if (Money >= 0)
            {
                incomeCounter += Money;
            }
            else
            {
                expensesCounter += Money;
            }
        }

        Profit = incomeCounter + expensesCounter;
        Expenses = expensesCounter;
        Income = incomeCounter;
    }



    /// <summary>  Add money to the cash register (food result, convention result) </summary>
    /// <param name="amount"> The amount of money to add to the wallet </param>
    public void ReceiveMoney(Vector3 location, int amount, MoneyType type = MoneyType.Other)
    {
        if (amount == 0) { return; }

        SpawnParticle(location, amount);

        money += amount;


        Singleton<Audio>.Instance.Play(cash, location);

        MoneyInventory[type] += amount;
    }

    public void AddFoodMoney(int amount, Dish type)
    {
        // Throws for a dish missing from the table set up in ResetFoodMoney.
        var kvp = FoodTypeMoney[type];
        FoodTypeMoney[type] = new IncomeStat(kvp.Amount + 1, kvp.Total + amount);
        totalFoodIncome += amount;
        totalFoodSold += 1;
    }

    public void ResetFoodMoney()
    {
        // Every dish that can be sold needs an entry here, or AddFoodMoney throws.
        FoodTypeMoney.Clear();
        FoodTypeMoney.Add(Dish.Fries, new IncomeStat(0, 0));
        FoodTypeMoney.Add(Dish.Bread, new IncomeStat(0, 0));
        FoodTypeMoney.Add(Dish.Pizza, new IncomeStat(0, 0));
        FoodTypeMoney.Add(Dish.Steak, new IncomeStat(0, 0));
        FoodTypeMoney.Add(Dish.Nuggets, new IncomeStat(0, 0));
        FoodTypeMoney.Add(Dish.Burger, new IncomeStat(0, 0));
        FoodTypeMoney.Add(Dish.Wine, new IncomeStat(0, 0));
        FoodTypeMoney.Add(Dish.Beer, new IncomeStat(0, 0));
        FoodTypeMoney.Add(Dish.Chicken, new IncomeStat(0, 0));
    }

    private void SpawnParticle(Vector3 location, int amount)
    {
        GameObject moneyParticle = Instantiate(this.moneyParticle, location, Quaternion.identity);

        UIParticle particle = moneyParticle.GetComponentInChildren<UIParticle>();

        // Positive amounts get a plus sign; a negative one already carries a minus.
        particle.txt.text = (amount > 0 ? "+" : "") + amount.ToString();

        if (amount > 0)
        {
            particle.txt.color = Color.white;
        }
        else
        {
            particle.txt.color = red;
        }
    }

    #region Saving

    public void Save(GameDataWriter writer)
    {
        writer.Write(money);

        // The flag lets Load skip the last-month block when it was null at save time.
        writer.Write(LastMonth != null);
        if (LastMonth != null)
        {
            writer.Write(LastMonth.Count);

            foreach (KeyValuePair<MoneyType, int> thing in LastMonth)
            {
                writer.Write((int)thing.Key);
                writer.Write(thing.Value);
            }
        }

        writer.Write(loan);
    }

    public void Load(GameDataReader reader)
    {
        money = reader.ReadFloat();

        //money spent on wages wont be to the savegame, so we have to manually remove it from last month.
        MoneyInventory[MoneyType.StaffWages] -= Restaurant.Instance.staffCost * WaiterManager.Instance.waiters.Count;

        // Files of version 4 or lower have no last-month block, so nothing more is read.
        if (reader.version > 4)
        {
            bool importLastMonth = reader.ReadBool();
            if (importLastMonth)
            {
                int count = reader.ReadInt();
                for (int i = 0; i < count; i++)
                {
                    // Uses Add, so a key already in LastMonth throws; the key is read before the
                    // value, matching Save.
                    LastMonth.Add((MoneyType)reader.ReadInt(), reader.ReadInt());
                }
            }
        }

        // The loan is saved from version 9 on; older files keep the level's starting loan.
        if (reader.version > 8)
        {
            loan = reader.ReadInt();
        }
    }

    #endregion
}

/// <summary>  Used to keep track of where money comes from or what it is spent on </summary>
public enum MoneyType
{
    Other,
    Drink,
    Food,
    StaffWages,
    Furnature,
    Crocery,
    Gambling,
    Ingredients,
    Expenses,
    COUNT
}
