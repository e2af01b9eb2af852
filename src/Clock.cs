/*
 * Advances an in-game calendar each frame, shows day and month in UI text and raises events at
 * mid-month and at each month change. Awake sets day 1 and runs Update once so the text is filled
 * immediately.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Clock : Singleton<Clock> {
    public Transform hoursTransform;
    public Transform minutesTransform;
    public Text text;

    public Text monthText;
    public string[] months;
    public int[] monthLenghths;

    public float totalTime;
    public float timePerDay;

    public int day;
    public int month;

    public event Action PreDayDone;
    public event Action DayDone;

    public event Action MonthHalfway;

    protected override void Awake() {
        base.Awake();
        day = 1;

        Update();
    }

    void Update() {
        // Scaling by length/31 makes every month last 31 × timePerDay seconds: with timePerDay 10,
        // a 28-day month's days take about 11.07 s each, 310 s in all.
        totalTime += Time.deltaTime * (monthLenghths[month] / 31f);

        if (totalTime >= timePerDay) {
            totalTime = 0;
            day++;


            if (day == 15) {
                MonthHalfway?.Invoke();
            }
        }

        if (day > monthLenghths[month]) {
            day = 1;
            month++;
            // Both fire only on month rollover, PreDayDone first.
            PreDayDone?.Invoke();
            DayDone?.Invoke();
        }

        if (month > months.Length - 1) {
            month = 0;
        }

        text.text = day.ToString();
        monthText.text = months[month].ToString();
    }
}
