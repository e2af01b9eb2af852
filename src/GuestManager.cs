/*
 * Keeps the register of live guests and turns their stats into restaurant-wide happiness figures.
 * AddGuest and RemoveGuest keep the guest list, the UI lookup, the canvas lookup and the smiley
 * list in step. Each LateUpdate hides smileys of guests above 0.3 happiness, shows the smiley of a
 * hovered guest and opens its window on click, and recounts guests inside. It then averages
 * present guests into currentGuestAvarage and a ring buffer of submitted samples into
 * sampleGuestAvarage, and CalculateGeneralHappiness blends both into generalHappiness. Save and
 * Load handle the sample values and every guest with its transform.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(GuestSpawner))]
public class GuestManager : Singleton<GuestManager>, ISaveable {
    public Canvas canvas;
    /// <summary>
    /// Ring buffer size; Awake raises any value below 1 to 1.
    /// </summary>
    public int guestSampleCount;
    public GuestHappiness sampleGuestAvarage;
    private GuestHappiness[] guestHappinessSample;
    /// <summary>
    /// Slot most recently written by SubmitHappiness.
    /// </summary>
    private int guestHappinessIndex = 0;
    public GuestHappiness currentGuestAvarage;
    public bool GuestsInRestaurant { get; private set; }
    public float happiness;

    private float waiting;
    private float bladder;

    /// <summary>
    /// SmoothDamp velocity state; it has to persist between frames for the smoothing to work.
    /// </summary>
    private float waitingRef;
    private float bladderRef;

    //Guests
    private List<Guest> guests = new List<Guest>();
    private Dictionary<Guest, GuestUI> guestUIs = new Dictionary<Guest, GuestUI>();
    /// <summary>
    /// Keyed by the instance ID of the guest's game object.
    /// </summary>
    private Dictionary<int, GameObject> guestCanvas = new Dictionary<int, GameObject>();
    private List<Guest> showingSmily = new List<Guest>();
    /// <summary>
    /// Setting this also raises maxGuests when the new count is higher.
    /// </summary>
    public int amountOfGuest {
        get {
            return amntOfGuestsValue;
        }
        set {
            amntOfGuestsValue = value;
            UpdateMaxGuests();
        }
    }

    private int amntOfGuestsValue;

    public int amountOfGuestInMonth;
    /// <summary>
    /// Highest guest count seen; UpdateMaxGuests only ever increases it.
    /// </summary>
    public int maxGuests;
    public int totalGuestsServer;

    public GameObject guestWindow;
    /// <summary>
    /// Target that the smoothed waiting score eases toward in CalculateGeneralHappiness.
    /// </summary>
    public float WaitingTime;

    public GuestHappiness generalHappiness;

    public Window openGuestWindow;
    [HideInInspector]
    public string[] names = {"Art","Lorenzo","Francisco","Dick","Amado","Nicky","Clint","Jordan","Thomas","Abram","Leopoldo","Karl","Fermin","Cleo","Garrett","Wilber","Emerson","Paul","Rodrigo","Alfred","Titus","Lou","James","Sydney","Gerardo","Jerold","Robin","Roscoe","Marcelo","Waldo","Raymon","Arlen","Oren","Henry","Ronny","Harold","Antwan","Colton","Miles","Marion","Tyson","Ezequiel","Aurelio","Elliott","Chang","Herschel","Stacey","Samual","Michael","Gerald"};
    [HideInInspector]
    public string[] womanNames = { "Olivia", "Emma", "Ava", "Sophia", "Isabella", "Charlotte", "Amelia", "Mia", "Harper", "Evelyn", "Abigail", "Emily", "Ella", "Elizabeth", "Camila", "Luna", "Sofia", "Avery", "Mila", "Aria", "Scarlett", "Penelope", "Layla", "Chloe", "Victoria", "Madison", "Eleanor", "Grace", "Nora", "Riley", "Zoey", "Hannah", "Hazel", "Lily", "Ellie", "Violet", "Lillian", "Zoe", "Stella", "Aurora", "Natalie", "Emilia", "Everly", "Leah" };

    protected override void Awake()
    {
        base.Awake();
        // Clamping to at least 1 keeps the index in SubmitHappiness valid and the divisor in
        // UpdateHappinessStats above zero.
        guestHappinessSample = new GuestHappiness[Mathf.Clamp(guestSampleCount,1,int.MaxValue)];
        for (int i = 0; i < guestHappinessSample.Length; i++)
        {
            guestHappinessSample[i].Init();
            // Each slot starts at 0.4, so the sample average has a value before any guest submits.
            guestHappinessSample[i].GeneralHappiness.Value = 0.4f;
        }
        // amountOfGuestInMonth is reset on every DayDone event.
        Clock.Instance.DayDone += ResetMonthlyGuests;

        happiness = 0.5f;
    }
    void Start() {
        // Computes the averages once before the spawner and the happiness manager initialise, so
        // both start from filled values.
        UpdateHappinessStats();
        CalculateGeneralHappiness();
        GuestSpawner.Instance.Init();
        HappinessManager.Instance.Init();
    }
    public int GetGuestCount() {
        return guests.Count;
    }

    public Guest GetGuest(int index) {
        return guests[index];
    }
    public void ResetMonthlyGuests()
    {
        amountOfGuestInMonth = 0;
    }

    public void SubmitHappiness(GuestHappiness guestHappiness) {
        // The index advances before the write: with three slots and a start of 0, submissions land
        // in slots 1, 2, 0, 1 and so on, each overwriting the oldest.
        guestHappinessIndex++;
        if (guestHappinessIndex >= guestHappinessSample.Length) {
            guestHappinessIndex = 0;
        }
        guestHappinessSample[guestHappinessIndex] = guestHappiness;
    }

    public void AddGuest(Guest guest) {
        guests.Add(guest);
        // Dictionary.Add throws if the guest is already registered.
        guestUIs.Add(guest, guest.gameObject.GetComponent<GuestUI>());
        guestCanvas.Add(guest.gameObject.GetInstanceID(), guest.GetComponent<GuestUI>().HappinessImage.gameObject);
        // Starts the new guest with its smiley hidden. This only works after the line above,
        // because HideSmily indexes guestUIs.
        HideSmily(guest);
    }

    private void OpenGuestWindow(Guest guest)
    {
        GameObject windowObject = null;
        Window windowScript = null;
        //see if there is already a window open for this guest, in that case reuse it and focus on it
        for (int i = 0; i < WindowManagerNew.Instance.transform.childCount; i++)
        {
            Window existingWindow = WindowManagerNew.Instance.transform.GetChild(i).gameObject.GetComponent<Window>();
            // An existing window matches when its content's name equals the guest's name.
            if (existingWindow.content.name == guest.data.name)
            {
                windowObject = existingWindow.gameObject;
                windowScript = existingWindow;
                break;
            }
        }
        if(windowObject == null)
        {
            // With no match, a new window is built, named after the guest, parented under the
            // window manager, and given a context menu at the mouse position. It is then
            // registered to be destroyed on close.
            windowObject = Instantiate(guestWindow);
            windowObject.gameObject.name = guest.data.name;
            windowObject.transform.parent = WindowManagerNew.Instance.transform;
            windowObject.GetComponent<GuestContext>().OpenContextMenu(guest.GetContextMenuData(), Input.mousePosition);
            windowScript = WindowManagerNew.Instance.CreateNewWindow(windowObject, true);
            windowScript.destoyOnClose = true;
        }
        WindowManagerNew.Instance.OpenWindow(windowObject);
        OutlineManager.instance.AddOutlineObject(guest.gameObject);
        // Every opening, new or reused, moves the window to a random screen position.
        windowScript.transform.position = new Vector3(Random.Range(0, Screen.width), Random.Range(0, Screen.height), 0);
        windowScript.content.GetComponent<GuestWindow>().guest = guest;
        openGuestWindow = windowScript;
    }

    public void UpdateMaxGuests() {
        // Running maximum: with maxGuests 8 and a new count of 5, it stays 8.
        maxGuests = Mathf.Max(amountOfGuest, maxGuests);
    }

    public void RemoveGuest(Guest guest) {
        guests.Remove(guest);
        guestCanvas.Remove(guest.gameObject.GetInstanceID());
        guestUIs.Remove(guest);
        if (showingSmily.Contains(guest)) {
            showingSmily.Remove(guest);
        }
    }

    public void ShowSmily(Guest guest) {
        // Ignores a guest whose smiley is already shown or who was never registered through
        // AddGuest.
        if (showingSmily.Contains(guest) || !guestUIs.ContainsKey(guest)) {
            return;
        }
        guestUIs[guest].ShowSmiley();
        showingSmily.Add(guest);
    }

    private void HideSmily(Guest guest) {
        guestUIs[guest].HideSmiley();
        showingSmily.Remove(guest);
    }

    private void LateUpdate() {
        for (int i = 0; i < showingSmily.Count; i++) {

            // A smiley stays visible until the guest's happiness rises above 0.3.
            if (showingSmily[i].stats.GeneralHappiness > 0.3f)
            {
                HideSmily(showingSmily[i]);
            }
        }
        // Hovering a guest, seated or not, shows its smiley; a left click that is not over UI
        // opens its window.
        if (MouseInput.IsInteractable() == InteractableType.GuestSitting || MouseInput.IsInteractable() == InteractableType.Guest) {
            if (MouseInput.GetObject() != null) {
                ShowSmily(MouseInput.GetObject().GetComponent<Guest>());
                if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject()) {
                    OpenGuestWindow(MouseInput.GetObject().GetComponent<Guest>());
                }
            }
        }

        // The backing field is counted up directly, then maxGuests follows it.
        amntOfGuestsValue = 0;
        for (int i = 0; i < guests.Count; i++) {
            // A guest is counted only when standing on a restaurant cell and having entered the
            // restaurant.
            if (Grid.Instance.CellFromWorldPoint(guests[i].transform.position).insideRestaurant) {
                if (guests[i].EnteredRestaurant)
                {
                    amntOfGuestsValue++;
                }
            }
        }
        UpdateMaxGuests();
        UpdateHappinessStats();
        CalculateGeneralHappiness();
    }

    public void UpdateHappinessStats() {
        if (guests.Count > 0)
        {
            currentGuestAvarage.Reset();
            float tempCount = 0;
            for (int i = 0; i < guests.Count; i++)
            {
                // A guest counts toward the average only after entering, while on a restaurant
                // cell, and once its agent has reached its destination, so guests who are still
                // walking are left out.
                if (guests[i].EnteredRestaurant && Grid.Instance.CellFromWorldPoint(guests[i].transform.position).insideRestaurant && guests[i].agent.HasReachedDestination)
                {
                    currentGuestAvarage.Add(guests[i].stats);
                    tempCount++;
                }
            }
            if (tempCount > 0)
            {
                // The sums are divided by the number of qualifying guests: three guests with food
                // quality 0.6, 0.8 and 1.0 average 0.8.
                currentGuestAvarage.Devide(tempCount);
                GuestsInRestaurant = true;
            }
            else
            {
                // When no guest qualifies, the average is reinitialised and GuestsInRestaurant is
                // false.
                currentGuestAvarage.Init();
                GuestsInRestaurant = false;
            }
        }
        else
        {
            currentGuestAvarage.Init();
            GuestsInRestaurant = false;
        }
        // The sample average always covers the whole buffer, including slots that still hold their
        // 0.4 starting value.
        sampleGuestAvarage.Reset();
        for (int i = 0; i < guestHappinessSample.Length; i++) {
            sampleGuestAvarage.Add(guestHappinessSample[i]);
        }
        sampleGuestAvarage.Devide(guestHappinessSample.Length);
    }

    private void CalculateGeneralHappiness() {
        generalHappiness.orderedFood = true;
        generalHappiness.MenuChoice.Value = currentGuestAvarage.MenuChoice.Value;
        generalHappiness.Decor.Value = currentGuestAvarage.Decor.Value;
        generalHappiness.FoodQuallity.Value = currentGuestAvarage.FoodQuallity.Value;
        generalHappiness.Hygene.Value = currentGuestAvarage.Hygene.Value;
        generalHappiness.Sound.Value = currentGuestAvarage.Sound.Value;
        // Bladder and waiting ease toward their targets with a 15-second smooth time. The other
        // categories copy the current average directly.
        bladder = Mathf.SmoothDamp(bladder, sampleGuestAvarage.Bladder.Value, ref bladderRef, 15f);
        waiting = Mathf.SmoothDamp(waiting, WaitingTime, ref waitingRef, 15f);
        generalHappiness.WaitingHappyness.Value = waiting;
        generalHappiness.Bladder.Value = bladder;
        // The overall value is computed from the categories set above, so it must be computed
        // last.
        generalHappiness.GeneralHappiness.Value = generalHappiness.UpdateGeneralHappiness(false);

    }

    public string GetName(Gender gender) {
        if (gender == Gender.Men)
        {
            // Random.Range with integer bounds excludes the upper bound, so any index in the array
            // can be picked.
            return names[Random.Range(0, names.Length)];
        }
        return womanNames[Random.Range(0, womanNames.Length)];
    }

    public float GetLongestWaitingTime()
    {
        float longestWaitTime = 0;
        for (int i = 0; i < guests.Count; i++)
        {
            // Guests who are eating or leaving are skipped, and the result is 0 when no one else
            // is waiting.
            if (guests[i].state.TimeWaiting > longestWaitTime && !guests[i].state.IsEating && !guests[i].state.IsLeaving)
            {
                longestWaitTime = guests[i].state.TimeWaiting;
            }
        }
        return longestWaitTime;
    }

    #region Load/save
    public void Save(GameDataWriter writer)
    {
        // Layout: guest count, sample count, one float per sample, then each guest's data,
        // position and rotation.
        writer.Write(guests.Count);
        writer.Write(guestSampleCount);
        for (int i = 0; i < guestSampleCount; i++)
        {
            writer.Write((float)guestHappinessSample[i].GeneralHappiness);
        }
        for (int i = 0; i < guests.Count; i++)
        {
            guests[i].Save(writer);
            writer.Write(guests[i].transform.position);
            writer.Write(guests[i].transform.rotation);
        }
    }

    public void Load(GameDataReader reader)
    {
        int guestCount = reader.ReadInt();
        int guestSampleCount = reader.ReadInt();
        for (int i = 0; i < guestSampleCount; i++)
        {
            float value = reader.ReadFloat();
            // Every saved value is read so the stream stays aligned, but only values that fit the
            // current buffer are applied: 10 saved values with 5 slots apply the first 5 and
            // discard the rest.
            if (i < this.guestSampleCount)
            {
                guestHappinessSample[i].GeneralHappiness.Value = value;
            }
        }
        for (int i = 0; i < guestCount; i++)
        {
            // Each guest is spawned new, and its own Load reads its data before its position and
            // rotation are restored.
            Guest guest = GuestSpawner.Instance.InstantiateGuest();
            guest.Load(reader);
            guest.transform.position = reader.ReadVector3();
            guest.transform.rotation = reader.ReadQuaternion();
        }

    }
    #endregion
}
