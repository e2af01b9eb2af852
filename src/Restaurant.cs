/*
 * Singleton holding restaurant-wide state: the open flag, overall happiness, the exit and kitchen
 * transforms, and toilets and slot machines keyed by position. Happiness moves toward each
 * reported value by a weighted step, and the clock's DayDone event charges loan interest.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RennoTo;
using DialogueEditor;
using System.Collections.Generic;

public class Restaurant : Singleton<Restaurant>, ISaveable
{
    SeatManager seatManager;
    public Transform exit;
    public Transform kitchen;
    public Clock dateAndTime;
    public int staffCost;
    public bool Open, Openable;
    [Range(0, 1)]
    public float generalHappiness;
    [Range(0, 1)]
    public float individualHappinessWeight;
    public float deltaTime;
    public Text openText;
    public AnimationCurve COOLECURVEEXE;
    public Dictionary<Vector3, SlotMachine> slotmachines = new Dictionary<Vector3, SlotMachine>();
    public Dictionary<Vector3, Toilet> toilets = new Dictionary<Vector3, Toilet>();
    public SoundDef music, ambience;
    public GameObject defaultResearch;
    public ResearchWindow research;
    protected override void Awake()
    {
        Openable = false;
        dateAndTime = GetComponent<Clock>();
        seatManager = SeatManager.Instance;

        // MonthChange runs on every DayDone event of the clock.
        dateAndTime.DayDone += MonthChange;
    }
    private void Start()
    {
       Audio.Instance.Play(ambience, true);
    }
    private void Update()
    {
        deltaTime = Time.deltaTime;
        // Open is recomputed every frame from whether the menu has any dishes.
        Open = Menu.Instance.menu.Count > 0;
    }

    public void ToggleOpen()
    {
        Open = !Open;
        openText.text = Open ? "营业" : "关门";
    }


    public void MonthChange()
    {
        // Charges 5% of the loan, rounded; for example, a loan of 2000 costs 100.
        MoneyManager.Instance.SpendMoneyNoCheck(Vector3.up * -100, Mathf.RoundToInt(MoneyManager.Instance.loan * 0.05f), MoneyType.Other);
    }
    public void AddHappiness(float happiness)
    {
        // Moves general happiness toward the reported value by the weight, plus a 0.015 nudge in
        // the same direction. Example: from 0.5 with a report of 0.8 and weight 0.1, (0.3 + 0.015)
        // x 0.1 = 0.0315, giving 0.5315. The result is clamped to 0..1.
        float d = happiness - generalHappiness;
        generalHappiness += (d + 0.015f * Mathf.Sign(d)) * individualHappinessWeight;
        generalHappiness = Mathf.Clamp01(generalHappiness);
    }

    public void YouLose()
    {
        // Reloads the active scene, discarding the current run.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void Save(GameDataWriter writer)
    {
        // Load reads these two values back in the same order.
        writer.Write(generalHappiness);
        writer.Write(Open);

    }

    public void Load(GameDataReader reader)
    {
        generalHappiness = reader.ReadFloat();
        Open = reader.ReadBool();
    }

}
