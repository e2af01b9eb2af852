/*
 * Shows monthly food income. Each frame IncomePanel passes an IncomeStat for each dish from
 * MoneyManager to its row and writes last month's totals. Each row shows the amount sold, the
 * total and the average price, and turns on its hider for empty rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class IncomePanel : MonoBehaviour
{
    public IncomeRow Fries;
    public IncomeRow Bread;
    public IncomeRow Pizza;
    public IncomeRow Nuggets;
    public IncomeRow Steak;
    public IncomeRow Burger;
    public IncomeRow Wine;
    public IncomeRow Soup;
    public IncomeRow Chicken;
    public Text totalamount;
    public Text totalIncome;

    // Update is called once per frame
    void Update()
    {
        Fries.SetIncomeRow(MoneyManager.Instance.GetFoodIncomeAmount(Dish.Fries));
        Bread.SetIncomeRow(MoneyManager.Instance.GetFoodIncomeAmount(Dish.Bread));
        Pizza.SetIncomeRow(MoneyManager.Instance.GetFoodIncomeAmount(Dish.Pizza));
        Nuggets.SetIncomeRow(MoneyManager.Instance.GetFoodIncomeAmount(Dish.Nuggets));
        Steak.SetIncomeRow(MoneyManager.Instance.GetFoodIncomeAmount(Dish.Steak));
        Burger.SetIncomeRow(MoneyManager.Instance.GetFoodIncomeAmount(Dish.Burger));
        Wine.SetIncomeRow(MoneyManager.Instance.GetFoodIncomeAmount(Dish.Wine));
        Soup.SetIncomeRow(MoneyManager.Instance.GetFoodIncomeAmount(Dish.Beer));
        Chicken.SetIncomeRow(MoneyManager.Instance.GetFoodIncomeAmount(Dish.Chicken));

        totalamount.text = MoneyManager.Instance.lastMonthFoodSold.ToString();
        totalIncome.text = MoneyManager.Instance.lastmonthFoodIncome.ToString();
    }
}

public class IncomeRow : MonoBehaviour
{
    public Text amount;
    public Text price;
    public Text total;

    public GameObject hider;
    public void SetIncomeRow(IncomeStat incomeStat)
    {
        amount.text = incomeStat.Amount.ToString();
        total.text = incomeStat.Total.ToString();

        // With zero sold, the price shows 0 and the hider is shown, as for a zero total below.
        if(incomeStat.Amount == 0)
        {
            price.text = "0";
            hider.SetActive(true);
            return;
        }

        // The price is the average earned per item, rounded. For example, a total of 20 over 3
        // sold gives 6.67, shown as 7.
        price.text = Mathf.RoundToInt(incomeStat.Total/incomeStat.Amount).ToString();

        // A row with sales but a total near zero still shows its hider.
        hider.SetActive(Mathf.Approximately(incomeStat.Total, 0));
    }
}

/// <summary>
/// Amount and Total are floats, so the average keeps its fraction until it is rounded.
/// </summary>
public struct IncomeStat
{
    public float Amount;
    public float Total;

    public IncomeStat(float amount, float total)
    {
        this.Amount = amount;
        this.Total = total;
    }
}
