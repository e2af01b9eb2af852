/*
 * Shows a stats panel when the clock raises PreDayDone. The handler fills profit, expenses and
 * income from the money manager and sets the target alpha to one. Update fades the CanvasGroup
 * toward that target, and ten real seconds after the event the target drops back to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndOfTheMonthStats : MonoBehaviour
{
    public Text profit;
    public Text expenses;
    public Text income;
    CanvasGroup canvasGroup;
    float targetAlpha = 0;
    float refAlpha;
    float timer;

    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        Clock.Instance.PreDayDone += MonthChange;
        targetAlpha = 0;
        canvasGroup.alpha = 0;
    }

    void Update()
    {
        timer += Time.unscaledDeltaTime;
        if (timer > 10)
        {
            targetAlpha = 0;
        }
        // Passing unscaledDeltaTime lets the fade run while the game is paused or sped up.
        canvasGroup.alpha = Mathf.SmoothDamp(canvasGroup.alpha, targetAlpha, ref refAlpha, 0.15f, float.MaxValue, Time.unscaledDeltaTime);
    }

    private void MonthChange()
    {
        float allIncome = 0;
        for (int i = 0; i < (int)MoneyType.COUNT; i++)
        {
            if(i != (int)MoneyType.Expenses)
            allIncome += MoneyManager.Instance.MoneyInventory[(MoneyType)i];
        }
        profit.text = MoneyManager.Instance.Profit.ToString();
        expenses.text = MoneyManager.Instance.Expenses.ToString();
        income.text = MoneyManager.Instance.Income.ToString();
        targetAlpha = 1;
        timer = 0;
    }
}
