/*
 * Drives the floating icons above a guest's head from the Guest component's stats and state.
 * Update keeps the canvas above the head bone and toggles the happiness, dish-waiting, toilet and
 * stuck icons. LateUpdate then stacks whichever icons are active. UpdateHappinessParticle compares
 * current stats with values saved on the previous call and spawns a positive or negative particle
 * on notable changes. Canvas visibility follows the RecordOptions world-UI toggle through an event
 * subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using RennoTo;

[RequireComponent(typeof(Guest))]
public class GuestUI : MonoBehaviour
{
    Guest guest;

    public RawImage DishImage;

    public GameObject Sandclock;
    public Image timer;

    public Image HappinessImage;
    public GameObject toiletWaiting;

    public GameObject DishWaitingObject;
    public GameObject waitForSeat;
    public Image waitForSeatTimer;

    /// <summary>
    /// Design-time local positions captured in Start: the toilet icon's own slot and the base slot
    /// of the icon stack.
    /// </summary>
    Vector3 toiletWaitingPosition;
    Vector3 startPosition;
    /// <summary>
    /// Array order is the stacking order, bottom to top.
    /// </summary>
    public GameObject[] allIcons;
    public Sprite[] happinessSprites;

    public Transform headBone;
    public Transform guestUICanvas;

    public bool cannotFindPath;
    public GameObject cannotFindPathIcon;

    private void Start()
    {
        guest = GetComponent<Guest>();
        ResetHappinessComparisonVariables();
        toiletWaitingPosition = toiletWaiting.transform.localPosition;
        startPosition = HappinessImage.transform.localPosition;
        // Runs Update once so the icons are in their correct state before the first rendered
        // frame.
        Update();
        RecordOptions.Instance.UIVisabilityChange += UIVisablityChange;
        this.guestUICanvas.gameObject.SetActive(RecordOptions.Instance.ShowWorldUi.isOn);
    }

    void UIVisablityChange(bool value)
    {
        this.guestUICanvas.gameObject.SetActive(value);
    }

    void Update()
    {
        guestUICanvas.transform.position = headBone.position + Vector3.up;

        // Happiness is mapped onto the sprite array and clamped so 1.0 stays in range. Example:
        // 0.55 with 5 sprites gives (int)2.75, index 2; 1.0 gives 5, clamped to 4.
        Sprite smiley = happinessSprites[Mathf.Clamp((int)((float)guest.stats.GeneralHappiness * happinessSprites.Length), 0, happinessSprites.Length - 1)];

        if (guest.state.IsEating)
        {
            timer.gameObject.SetActive(false);
        }

        HappinessImage.sprite = smiley;

        if ((float)guest.stats.GeneralHappiness < 0.3f)
        {
            GuestManager.Instance.ShowSmily(guest);
        }

        timer.fillAmount = guest.state.TimeWaiting / guest.state.ActualPatience;
        // The dish icon appears once less than 40% of patience remains while waiting. The
        // sandclock is switched on here but switched off only in ShowSmiley.
        if (guest.state.TimeTillLeave < guest.state.ActualPatience * 0.4f && guest.state.IsWaiting)
        {
            DishWaitingObject.SetActive(true);
            Sandclock.SetActive(true);
        }
        else
        {
            DishWaitingObject.SetActive(false);
        }

        // The toilet icon shows above 70% of bladder capacity. When the dish icon is up, it uses
        // its own slot; otherwise it takes over the dish icon's position.
        toiletWaiting.SetActive(guest.state.Bladder > (guest.state.BladderSize * 0.7f));
        toiletWaiting.transform.localPosition = DishWaitingObject.activeSelf ? toiletWaitingPosition : DishWaitingObject.transform.localPosition;
        cannotFindPathIcon.SetActive(cannotFindPath);

        // A stuck guest hides the dish and toilet icons, leaving the stuck icon in their place.
        if (cannotFindPath)
        {
            toiletWaiting.SetActive(false);
            DishWaitingObject.SetActive(false);
        }

        if(cannotFindPath) {
            MessageBox.Instance.ShowMessage("Guests are stuck", MessageType.Warning);
        }

        // The wait-for-seat icon is always hidden here.
        waitForSeat.SetActive(false);
    }

    private void LateUpdate()
    {
        UpdateHappinessParticle();

        // Each active icon is placed 1.5 units above the previous one, starting from the happiness
        // image's original spot; inactive icons leave no gap.
        Vector3 position = startPosition;
        for (int i = 0; i < allIcons.Length; i++)
        {
            if (allIcons[i].activeInHierarchy)
            {
                allIcons[i].transform.localPosition = position;
                position += Vector3.up * 1.5f;
            }
        }
    }

    /// <summary>
    /// Baselines for change detection, refreshed at the end of every call, so changes are measured
    /// against the previous call.
    /// </summary>
    float previousGeneralHappiness, preciousFoodQuallity, previousDecor;
    int prevStatAmount;
    bool previousUpdatedHappiness;
    float previousParticle;
    public void UpdateHappinessParticle()
    {
        // When UpdatedHappiness flips, the baselines are reset to the current stats, so the
        // recomputation itself doesn't spawn a particle.
        if (guest.UpdatedHappiness != previousUpdatedHappiness)
        {
            ResetHappinessComparisonVariables();
        }
        Vector3 particlePosition = new Vector3(transform.position.x, 2.25f, transform.position.z);

        // Each check also requires an unchanged relevantStatCount and 0.5 s since the last
        // particle. Any food quality change qualifies, while decor needs more than 0.05 and
        // general happiness more than 0.06. Spawning resets previousParticle, so at most one
        // particle fires per call, checked in this order.
        if (prevStatAmount == guest.stats.relevantStatCount && Time.time - previousParticle > 0.5f && preciousFoodQuallity != guest.stats.FoodQuallity)
        {
            previousParticle = Time.time;
            ObjectSpawner.Instance.SpawnHappynessParticle(guest.stats.FoodQuallity - preciousFoodQuallity, particlePosition); //positive/negative particle spawns
        }
        if (prevStatAmount == guest.stats.relevantStatCount && Time.time - previousParticle > 0.5f &&
            Mathf.Abs(guest.stats.Decor - previousDecor) > 0.05f)
        {
            previousParticle = Time.time;
            ObjectSpawner.Instance.SpawnHappynessParticle(guest.stats.Decor - previousDecor, particlePosition); //positive/negative particle spawns
        }
        if (prevStatAmount == guest.stats.relevantStatCount && Time.time - previousParticle > 0.5f &&
            Mathf.Abs(guest.stats.GeneralHappiness - previousGeneralHappiness) > 0.06f)
        {
            previousParticle = Time.time;
            ObjectSpawner.Instance.SpawnHappynessParticle(guest.stats.GeneralHappiness - previousGeneralHappiness, particlePosition); //positive/negative particle spawns
        }

        previousUpdatedHappiness = guest.UpdatedHappiness;
        ResetHappinessComparisonVariables();
    }

    //run this whenever updated happiness becomes true
    public void ResetHappinessComparisonVariables()
    {
        previousGeneralHappiness = guest.stats.GeneralHappiness;
        preciousFoodQuallity = guest.stats.FoodQuallity;
        previousDecor = guest.stats.Decor;
        prevStatAmount = guest.stats.relevantStatCount;
    }

    public void ShowSmiley()
    {
        HappinessImage.gameObject.SetActive(true);
        if (guest.state.IsSitting)
        {
            DishWaitingObject.SetActive(true);
            if (guest.state.TimeTillLeave > guest.state.ActualPatience * 0.4f || guest.state.IsEating)
            {
                Sandclock.SetActive(false);
            }
        }
    }
    public void SetDishImage(DishItem dishItem)
    {
        DishImage.texture = dishItem.icon;
    }
    public void HideSmiley()
    {
        HappinessImage.gameObject.SetActive(false);
        DishWaitingObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (RecordOptions.Instance != null)
        {
            RecordOptions.Instance.UIVisabilityChange -= UIVisablityChange;
        }
    }
}
