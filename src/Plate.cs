/*
 * A carried plate that shows one content at a time, chosen by its state: dough, raw pizza, burger
 * bun, dirt, or one dish's food. ChangeState hides all contents, then shows the one for the new
 * state and adjusts the orders on its Interactable. An empty plate offers a GetPlate order, and a
 * dirty plate at a seat asks for a CleanSeat order. SetFoodType picks which Food child stands for
 * the dish. Save and Load write and restore state, dish, quality and eating progress in a fixed
 * order.
 */
using UnityEngine;

public class Plate : CarrieableItem, ISaveable
{
    public PlateState plateState;
    public Dish foodType { get; private set; }

    public float foodQuallity;
    public Food food { get; private set; }
    public Food[] dishes;
    GameObject doughBall;
    public GameObject pizzaRaw;
    public GameObject burgerbun;
    GameObject dirt;

    Interactable interactable;

    private void Awake()
    {
        interactable = GetComponent<Interactable>();
        // Defaults to the first dish until SetFoodType picks one.
        food = dishes[0];
        Singleton<StorageManager>.Instance.plates.Add(gameObject);
        doughBall = transform.Find("Dough").gameObject;
        dirt = transform.Find("Dirt").gameObject;
        Singleton<ObjectManager>.Instance.AddToDynamicHideables(gameObject);
    }


    public static Plate CreatePlate(PlateState state, Transform pivot)
    {
        // Spawned at the pivot's position and rotation, then parented to the pivot.
        Plate plate = GameObject.Instantiate(Singleton<ObjectSpawner>.Instance.GetPlatePrefab(), pivot.transform.position, pivot.rotation).GetComponent<Plate>();
        plate.transform.parent = pivot;
        plate.doughBall = plate.transform.Find("Dough").gameObject;
        plate.dirt = plate.transform.Find("Dirt").gameObject;
        // Needs interactable, which Awake sets.
        plate.ChangeState(state);

        return plate;
    }

    /// <summary>  Moves the plate object. Has disabled child pivot functionality </summary>
    /// <param name="parent"> The new parent of the plate </param>
    /// <param name="newState"> The new state of the plate </param>
    public void ReparentPlate(Transform parent, PlateState newState)
    {
        // Changes state only when it differs, so re-placing a plate in the same state keeps its
        // orders and contents.
        if (plateState != newState)
            ChangeState(newState);

        transform.parent = parent;
        transform.position = parent.position;
        transform.rotation = parent.rotation;
    }

    /// <summary>  Change the state of the plate. Add's right interactions for a given state/type </summary>
    /// <param name="state"></param>
    public void ChangeState(PlateState state)
    {
        // Every branch starts from a blank plate, so at most one content object is visible. States
        // without a case, such as None, show nothing and leave orders unchanged.
        DisableAllPlateContents();

        plateState = state;

        switch (state)
        {
            case PlateState.Empty:
                interactable.SubmitOrder(new GetPlate(this));
                break;

            case PlateState.Food:
                interactable.CancelOrders();
                // Shows the current food and resets its eating progress.
                food.gameObject.SetActive(true);
                //food tray can be retaken
                food.ResetConsumeable();
                break;

            case PlateState.Dough:
                doughBall.transform.gameObject.SetActive(true);
                interactable.RemoveAllOrders();
                break;

            case PlateState.Dirty:
                interactable.CancelAllOrders();
                dirt.transform.gameObject.SetActive(true);

                // A dirty plate at a seat asks for that seat to be cleaned; a dirty plate
                // elsewhere gets no order.
                Seat seat = Singleton<SeatManager>.Instance.GetSeat(transform);
                if (seat != null)
                {
                    interactable.SubmitOrder(new CleanSeat(seat));
                }

                break;

            case PlateState.RawPizza:
                interactable.RemoveAllOrders();
                pizzaRaw.SetActive(true);
                break;
            case PlateState.BurgerBread:
                interactable.RemoveAllOrders();
                burgerbun.SetActive(true);
                break;
        }
    }

    public void SetFoodType(Dish dish)
    {
        DisableAllPlateContents();

        this.foodType = dish;
        // The dish's integer value indexes dishes, so dishes must be ordered like the Dish enum.
        food = dishes[(int)dish];

        if (plateState == PlateState.Food)
        {
            food.gameObject.SetActive(true);
        }
        // The food is reset in every state, though it is shown only in Food state.
        food.ResetConsumeable();
    }

    private void DisableAllPlateContents()
    {
        doughBall.transform.gameObject.SetActive(false);
        dirt.transform.gameObject.SetActive(false);
        pizzaRaw.SetActive(false);
        burgerbun.SetActive(false);

        for (int i = 0; i < dishes.Length; i++)
        {
            dishes[i].transform.gameObject.SetActive(false);
        }
    }

    /// <summary> Destroys the plate </summary>
    public void DestroyPlate()
    {
        plateState = PlateState.None;
        interactable.CancelOrders();
        Destroy(gameObject);
    }

    public int PlateStateToCarrieableItemType()
    {
        if (plateState == PlateState.Food)
        {
            // Food plates map to 100 plus the dish value, so dish value 3 gives 103. Any other
            // state adds 9, so state value 1 gives 10.
            return 100 + (int)foodType;
        }

        return (int)plateState + 9;
    }

    #region Saving

    public override void Save(GameDataWriter writer)
    {
        base.Save(writer);

        // Load reads these fields back in this exact order.
        writer.Write((int)plateState);

        writer.Write((int)foodType);
        writer.Write(foodQuallity);
        writer.Write(food.timeSinceStart);
    }

    public override void Load(GameDataReader reader)
    {
        base.Load(reader);

        plateState = (PlateState)reader.ReadInt();

        // SetFoodType runs before ChangeState, so the restored dish is the one shown and reset.
        SetFoodType((Dish)reader.ReadInt());

        foodQuallity = reader.ReadFloat();


        ChangeState(plateState);

        // Read after ChangeState, because Food.ResetConsumeable sets t to 0; the saved time then
        // overrides that.
        float timeSinceStart = reader.ReadFloat();

        // t is Food's slice timer, so the next Consuming call hides the slices already eaten.
        food.t = timeSinceStart;
        food.timeSinceStart = timeSinceStart;

    }
}

#endregion
