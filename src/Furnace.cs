/*
 * Bakes one plate at a time: while empty it offers dough and raw-pizza orders. Once PutPlateDown
 * marks food inside, Update counts t up to cookTime scaled by the slider, then gives the plate its
 * quality, dish and state and offers GetPlate. The slider panel also serves as the context-menu
 * data. PickPlateUp resets the oven and offers the filling orders again. Save writes the food
 * fields only when food is inside, and Load reads them back in that order.
 */
using RennoTo;
using UnityEngine;

public class Furnace : PlateHolder, IContextMenuObject, ISaveable
{
    public SliderPanelData data;
    public float cookTime;
    public bool foodInOven;
    public bool foodIsReady;
    public float t;
    /// <summary>
    /// Applied to the plate when baking ends; set through SetFoodAndPlateType.
    /// </summary>
    Dish foodType;
    PlateState plateState;
    public Transform[] doors;

    protected void Awake()
    {
        // Runs the base Start here in Awake, before Unity calls the Start override.
        base.Start();
        data = new SliderPanelData();
        data.sliderValue = 0.5f;
        data.title = "Oven";
        data.propertieName = "Bake time";
    }

    protected override void Start()
    {
        if (!foodInOven)
        {
            interactable.SubmitOrder(new PutDoughInOven(this));
            interactable.SubmitOrder(new PutPizzaInOven(this), false);
        }
        else if (plateState == PlateState.None)
        {
            plateState = PlateState.Food;
            if (Singleton<FoodOrderManager>.Instance.GetRecipeCount(Dish.Burger) > Singleton<FoodOrderManager>.Instance.GetRecipeCount(Dish.Bread))
            {
                plateState = PlateState.BurgerBread;
            }
        }
        if (platePivot.childCount > 0)
        {
            Plate firstPlate = platePivot.GetChild(0).GetComponent<Plate>();
            if (firstPlate.plateState == PlateState.None || firstPlate.plateState == PlateState.Empty)
            {
                firstPlate.ChangeState(PlateState.Dirty);
                interactable.SubmitOrder(new GetPlate(this, firstPlate));
            }
        }
        interactable.orderInitialized += OrderInitialized;
    }

    void Update()
    {
        // Bake duration for the panel: cookTime 20 with slider 0.5 gives 20 seconds, and slider 1
        // gives 30.
        data.textValue = cookTime * (data.sliderValue + 0.5f);
        // The doors are opened every frame and closed again below only while baking is under way.
        SetDoorRotation(35f);
        if (!foodInOven)
        {
            return;
        }
        if (t <= cookTime * (data.sliderValue + 0.5))
        {
            t += Time.deltaTime;
            SetDoorRotation(0f);
        }
        // foodIsReady latches, so the plate is finished and GetPlate is offered only once.
        if (t >= cookTime * (data.sliderValue + 0.5) && !foodIsReady)
        {
            foodIsReady = true;
            Plate bakedPlate = platePivot.GetChild(0).GetComponent<Plate>();
            // A slider value of 0.5 adds 0.25 to the plate's existing quality.
            bakedPlate.foodQuallity += data.sliderValue * 0.5f;
            bakedPlate.SetFoodType(foodType);
            bakedPlate.ChangeState(plateState);
            interactable.SubmitOrder(new GetPlate(this, bakedPlate));
        }
    }

    void SetDoorRotation(float rotation)
    {
        // Needs two doors; the second turns the opposite way, mirroring the first.
        doors[0].localEulerAngles = new Vector3(doors[0].localEulerAngles.x, rotation, doors[0].localEulerAngles.z);
        doors[1].localEulerAngles = new Vector3(doors[1].localEulerAngles.x, -rotation, doors[1].localEulerAngles.z);
    }

    protected override bool PutPlateDown(Plate plate)
    {
        foodInOven = true;
        return true;
    }

    protected override bool PickPlateUp()
    {
        foodInOven = false;
        t = 0;
        interactable.SubmitOrder(new PutDoughInOven(this));
        interactable.SubmitOrder(new PutPizzaInOven(this), false);
        foodIsReady = false;
        return true;
    }

    public bool FoodIsReady()
    {
        return t >= cookTime * (data.sliderValue + 0.5);
    }

    public bool OvenIsEmpty()
    {
        if (platePivot.childCount > 0)
        {
            return false;
        }
        return true;
    }

    public void SetFoodAndPlateType(PlateState plateState, Dish dish)
    {
        foodType = dish;
        this.plateState = plateState;
    }

    public ContextMenuData GetContextMenuData()
    {
        return data;
    }

    void OrderInitialized()
    {
        interactable.RemoveNonInitializedOrders();
    }

    public void Save(GameDataWriter writer)
    {
        writer.Write((int)plateState);
        writer.Write(data.sliderValue);
        writer.Write(foodInOven);
        if (!foodInOven)
        {
            return;
        }
        writer.Write((int)foodType);
        writer.Write(plate);
        writer.Write(foodIsReady);
        writer.Write(t);
    }

    public void Load(GameDataReader reader)
    {
        plateState = (PlateState)reader.ReadInt();
        data.sliderValue = reader.ReadFloat();
        if (reader.ReadBool())
        {
            foodType = (Dish)reader.ReadInt();
            plate = reader.ReadPlate(platePivot);
            foodInOven = true;
            // Waiting orders are cancelled while food is inside. GetPlate is offered again here
            // only for a finished plate; otherwise Update offers it when t reaches the bake time.
            interactable.CancelAllOrders();
            if (reader.ReadBool())
            {
                foodIsReady = true;
                interactable.SubmitOrder(new GetPlate(this, plate));
            }
            t = reader.ReadFloat();
        }
    }
}
