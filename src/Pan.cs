/*
 * A carryable pan that cooks steak, soup or chicken for six seconds and then offers the result. On
 * a stove it offers three start orders and counts itself in KitchenManager.availablePans; off a
 * stove it offers a pick-up order. StartSteak, StartSoup and StartChicken cancel the remaining
 * orders and set the contents. Update then calls the matching Finish method, and CollectSteak and
 * CollectChicken call ResetSteak to offer the start orders again.
 */
using UnityEngine;

public class Pan : CarrieableItem
{
    Interactable interactable;

    /// <summary>
    /// Seconds of cooking; Update finishes the dish once t goes past this value.
    /// </summary>
    public const int cookingTime = 6;

    public GameObject rawSteak;
    public GameObject cookedSteak;
    public GameObject soup;
    public GameObject chicken;
    public ParticleSystem smoke;
    bool started;
    float t;
    /// <summary>
    /// Set by the start methods and read by Update to choose which Finish method runs.
    /// </summary>
    PanContents panContents;

    private void Awake()
    {
        Singleton<StorageManager>.Instance.pans.Add(this.gameObject);
        interactable = GetComponent<Interactable>();
        interactable.orderInitialized += CancelNonInitializedOrders;
    }

    public void StartSteak()
    {
        started = true;
        rawSteak.SetActive(true);
        cookedSteak.SetActive(false);
        soup.SetActive(false);
        chicken.SetActive(false);
        smoke.Play();
        interactable.CancelAllOrders();
        panContents = PanContents.Steak;
    }

    public void StartSoup()
    {
        started = true;
        rawSteak.SetActive(false);
        cookedSteak.SetActive(false);
        soup.SetActive(true);
        chicken.SetActive(false);
        smoke.Play();
        interactable.CancelAllOrders();
        panContents = PanContents.Soup;
    }

    /// <summary>
    /// Chicken does not set started, so its timer runs only after the AddWine order calls AddWine.
    /// </summary>
    public void StartChicken()
    {
        rawSteak.SetActive(false);
        cookedSteak.SetActive(false);
        soup.SetActive(false);
        chicken.SetActive(true);
        interactable.CancelAllOrders();
        interactable.SubmitOrder(new AddWine(this));
        panContents = PanContents.Chicken;
    }

    public void AddWine()
    {
        started = true;
        smoke.Play();
    }

    public void PutOnStove()
    {
        interactable.SubmitOrder(new StartSoup(this), false);
        interactable.SubmitOrder(new StartTomatoSoup(this), false);
        interactable.SubmitOrder(new StartPanChicken(this), false);
        // Counted here and subtracted in OnDestroy, which uses the same on-stove check.
        Singleton<KitchenManager>.Instance.availablePans ++;
    }

    public void ResetSteak()
    {
        cookedSteak.SetActive(false);
        rawSteak.SetActive(false);
        soup.SetActive(false);
        chicken.SetActive(false);
        interactable.SubmitOrder(new StartSoup(this), false);
        interactable.SubmitOrder(new StartTomatoSoup(this), false);
        interactable.SubmitOrder(new StartPanChicken(this), false);
    }

    void Start()
    {
        Singleton<ObjectManager>.Instance.AddToDynamicHideables(gameObject);
        if(GetComponentInParent<Stove>())
        {
            PutOnStove();
        }
        else
        {
            interactable.SubmitOrder(new GetItem(this, CarrieableItemType.Other.Pan));
        }
        // The smoke stays off until cooking starts.
        smoke.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
    }

    public void CancelNonInitializedOrders()
    {
        interactable.RemoveNonInitializedOrders();
    }

    public void FinishSteak()
    {
        rawSteak.SetActive(false);
        cookedSteak.SetActive(true);
        // Cooked steak can be plated or made into a burger. When one of these initializes,
        // CancelNonInitializedOrders removes the orders not yet initialized.
        interactable.SubmitOrder(new CollectSteak(this), false);
        interactable.SubmitOrder(new MakeBurger(this), false);
    }

    public void FinishSoup()
    {
        interactable.SubmitOrder(new FillGlass(transform, this));
    }

    public void FinishChicken()
    {
        interactable.SubmitOrder(new CollectChicken(this));
    }

    void Update()
    {
        if (started)
        {
            t += Time.deltaTime;
            
            if (t > cookingTime)
            {
                started = false;
                t = 0;
                // StopEmitting lets particles already emitted fade out, unlike the clearing stop
                // used in Start.
                smoke.Stop(true, ParticleSystemStopBehavior.StopEmitting);
                // If the contents match none of these cases, the timer still resets and nothing is
                // offered.
                if (panContents == PanContents.Steak)
                {
                    FinishSteak();
                }

                if (panContents == PanContents.Soup)
                {
                    FinishSoup();
                }

                if (panContents == PanContents.Chicken)
                {
                    FinishChicken();
                }
            }
        }
    }

    private void OnDestroy()
    {
        // The manager may already be gone during shutdown. Only a pan on a stove was counted.
        if(Singleton<KitchenManager>.Instance != null && GetComponentInParent<Stove>())
        {
            Singleton<KitchenManager>.Instance.availablePans--;
        }
    }
}
