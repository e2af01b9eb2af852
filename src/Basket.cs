/*
 * Runs one fryer basket: EmptyBasket offers fry-potato and fry-chicken orders, StartFries lowers
 * the basket and restarts the timer, and Update calls FinishFries once time reaches fryingTime.
 * FinishFries raises the basket and offers EmptyFryer for the cooked dish. Save and Load keep the
 * dish, a busy flag and the timer, in that order.
 */
using UnityEngine;

public class Basket : MonoBehaviour, ISaveable
{
    Vector3 startPosition;
    float time;
    bool started;
    bool empty;
    Dish dish;
    public float fryingTime;
    Interactable interactable;
    /// <summary>
    /// Set by Load so that Start keeps the loaded state.
    /// </summary>
    private bool load;

    void Awake()
    {
        interactable = GetComponent<Interactable>();
        interactable.orderInitialized += OrderInitialized;
    }
    void Start()
    {
        if (!load)
        {
            startPosition = transform.localPosition;
            EmptyBasket();
        }


    }

    // Update is called once per frame
    void Update()
    {
        if (started)
        {
            time += Time.deltaTime;
            if (time >= fryingTime)
            {
                FinishFries();
            }
        }
    }

    void FinishFries()
    {
        interactable.SubmitOrder(new EmptyFryer(this, dish));
        transform.localPosition = startPosition;
        started = false;
        empty = false;
    }

    public void EmptyBasket()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        empty = true;
        interactable.SubmitOrder(new StartFryer(this));
        interactable.SubmitOrder(new StartChicken(this), false);
    }
    /// <summary>
    /// When one offered order is taken up, the others still waiting are withdrawn.
    /// </summary>
    void OrderInitialized()
    {
        interactable.RemoveNonInitializedOrders();
    }
    public bool StartFries(Dish dish)
    {
        if (empty && !started)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            transform.localPosition = startPosition - Vector3.up * .25f;
            started = true;
            time = 0;
            this.dish = dish;
            return true;
        }
        return false;
    }

    public void Save(GameDataWriter writer)
    {
        writer.Write((int)dish);
        // True while frying or while cooked food waits, so Load starts frying again. FinishFries
        // leaves time at or past fryingTime, so the restored time makes the next Update finish at
        // once and offer EmptyFryer again.
        writer.Write(started || !empty);
        writer.Write(time);
    }

    public void Load(GameDataReader reader)
    {
        dish = (Dish)reader.ReadInt();
        load = true;
        EmptyBasket();
        startPosition = transform.localPosition;
        if (reader.ReadBool())
        {
            StartFries(dish);
            interactable.CancelAllOrders();
        }
        // Read after StartFries, because StartFries sets time to zero.
        time = reader.ReadFloat();
    }
}
