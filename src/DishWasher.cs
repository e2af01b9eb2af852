/*
 * Runs a dishwasher that cycles between open and closed. While the door is open, items are loaded
 * as children of platepivot through PutPlateInDishwasher orders. BeginWashing closes the door, and
 * Update then counts t up to washingTime. FinishWashing marks every item empty, reopens the door,
 * sets clean and offers a CleanDishwasher order; Clean then removes the items and returns their
 * counts. Save and Load persist door state, timer, the clean flag and each item, and rebuild the
 * pending orders.
 */
using RennoTo;
using TelrinexUtils;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Interactable))]
public class DishWasher : MonoBehaviour, ISaveable
{
    public Transform door;
    public Transform platepivot;
    /// <summary>
    /// Number of PutPlateInDishwasher orders offered per cycle, and the denominator in the hover
    /// text.
    /// </summary>
    public int capacity;
    public float washingTime;
    /// <summary>
    /// Seconds spent washing; OpenDoor resets it to zero, so each closed cycle starts from zero
    /// unless Load restores it.
    /// </summary>
    private float t;
    public bool isOpen { get; private set; }
    private Interactable interactable;
    public GameObject text;
    public int numItemsInDishwasher { get; private set; }
    /// <summary>
    /// Set by Load so that Start does not overwrite the restored orders with a fresh set.
    /// </summary>
    private bool isLoaded;
    public bool clean;

	private void Awake()
	{
        interactable = GetComponent<Interactable>();
        // The dishwasher starts open, so a new one accepts dishes straight away.
        OpenDoor();
	}

	private void Start()
    {
        if (!isLoaded)
            CleanDishwasher();
    }

    private void Update()
    {
        if (!isOpen)
        {
            t += Time.deltaTime;
            // For example, with washingTime 30, FinishWashing runs on the first frame where t
            // exceeds 30; it reopens the door, which stops the counting.
            if (t > washingTime)
            {
                FinishWashing();
            }
        }

        if (MouseInput.GetObject() == gameObject)
        {
            text.SetActive(true);
            // Shows the live child count of platepivot, not numItemsInDishwasher.
            text.GetComponentInChildren<Text>().text = platepivot.childCount.ToString() + " / " + capacity.ToString();
        }

        else text.SetActive(false);
    }
    public void BeginWashing()
    {
        // Only an open dishwasher can start; calling this while it is already washing does
        // nothing.
        if (!isOpen)
        {
            return;
        }
        interactable.CancelAllOrders();
        for (int i = 0; i < platepivot.childCount; i++)
        {
            // Item orders are cancelled so that nothing is taken out of the machine mid-wash.
            platepivot.GetChild(i).GetComponent<Interactable>().CancelOrders();
        }
        CloseDoor();
    }
    private void FinishWashing()
    {
        for (int i = 0; i < platepivot.childCount; i++)
        {
            if (platepivot.GetChild(i).GetComponent<Plate>())
            {
                platepivot.GetChild(i).GetComponent<Plate>().ChangeState(PlateState.Empty);   
            }
            else 
            {
                platepivot.GetChild(i).GetComponent<Glass>().type = CarrieableItemType.Glass.Empty;
            }
            platepivot.GetChild(i).GetComponent<Interactable>().CancelOrders();
        }
        OpenDoor();
        clean = true;
        interactable.SubmitOrder(new CleanDishwasher(this));

    }
    private void OpenDoor()
    {
        // The z angle is 120 when open and 132 when closed (see CloseDoor).
        door.localEulerAngles = new Vector3(0, -90, 120);
        isOpen = true;
        t = 0;
    }

    public void CleanDishwasher()
    {
        interactable.SubmitOrder(new TurnOnDishWasher(this), false);
        interactable.SubmitOrder(new ForceDishwashingOn(this), false);

        // Offers capacity anonymous slots, one for each item that can be loaded.
        interactable.SubmitAnnonymousOrder(new PutPlateInDishwasher(this), capacity);
        clean = false;
        numItemsInDishwasher = 0;
    }
    public void AddPlate()
    {
        numItemsInDishwasher++;
    }

    private void CloseDoor()
    {
        door.localEulerAngles = new Vector3(0, -90, 132);
        isOpen = false;
    }

    /// <summary>
    /// Empties the machine. Items are destroyed, and beer and wine glasses are counted separately
    /// in the returned contents.
    /// </summary>
    public DishWasherContents Clean()
    {
        int numChildren = platepivot.childCount;
        DishWasherContents contents = default(DishWasherContents);
        for (int i = numChildren-1; i >= 0; i--)
        {
            if (platepivot.GetChild(i).GetComponent<Plate>())
            {
                contents.plates++;
            }
            Glass glass = platepivot.GetChild(i).GetComponent<Glass>();
            if (glass != null && glass.glasstype == glasstypes.beerglass)
            {
                contents.glasses++;
            }
            if (glass != null && glass.glasstype == glasstypes.wineglass)
            {
                contents.wineGlasses++;
            }
            Destroy(platepivot.GetChild(i).gameObject);
        }
        return contents;
    }

    /// <summary>
    /// Counts without removing anything. Every Glass, of either type, is added to glasses; Load
    /// uses plates plus glasses to size the remaining slots.
    /// </summary>
    public DishWasherContents GetContents()
    {
        int numChildren = platepivot.childCount;
        DishWasherContents contents = default(DishWasherContents);
        for (int i = numChildren - 1; i >= 0; i--)
        {
            if (platepivot.GetChild(i).GetComponent<Plate>())
            {
                contents.plates++;
            }
            if (platepivot.GetChild(i).GetComponent<Glass>() != null)
            {
                contents.glasses++;
            }
        }
        return contents;
    }

    public void Save(GameDataWriter writer)
    {
        writer.Write(isOpen);
        writer.Write(t);
        writer.Write(clean);

        writer.Write(platepivot.childCount);
        for (int i = 0; i < platepivot.childCount; i++)
        {
            Plate plate = platepivot.GetChild(i).GetComponent<Plate>();
            Glass glass = platepivot.GetChild(i).GetComponent<Glass>();
            // The flag is written before each item, and Load reads it to choose between ReadBeer
            // and ReadPlate; true means the item is a glass.
            writer.Write(plate == null);
            if (plate == null)
            {
                writer.Write(glass);
            }
            else 
            {
                writer.Write(plate);
            }
        }


    }

    public void Load(GameDataReader reader)
    {
        isLoaded = true;
        // Clears the orders that Awake and Start may have set up, before the saved state is
        // applied.
        interactable.CancelAllOrders();
        isOpen = reader.ReadBool();
        t = reader.ReadFloat();
        clean = reader.ReadBool();

        if (!isOpen) CloseDoor();

        int num = reader.ReadInt();
        numItemsInDishwasher = num;

        for (int i = 0; i < num; i++)
        {
            if (reader.ReadBool())
            {
                Glass glass = reader.ReadBeer(platepivot);
                glass.GetComponent<Interactable>().CancelAllOrders();
            }
            else 
            {
                Plate plate = reader.ReadPlate(platepivot);
                if (plate.plateState == PlateState.Empty)
                {
                    // Only empty (washed) plates lose their orders; other plates keep what
                    // ReadPlate gave them.
                    plate.GetComponent<Interactable>().CancelAllOrders();
                }
            }
        }

        if (clean)
        {
            interactable.SubmitOrder(new CleanDishwasher(this));
        }
        else if (isOpen)
        {
            interactable.SubmitOrder(new TurnOnDishWasher(this), false);

            // For example, with capacity 10 and 3 plates plus 2 glasses restored, 10 - 5 = 5 load
            // slots are offered again.
            interactable.SubmitAnnonymousOrder(new PutPlateInDishwasher(this), capacity - (GetContents().glasses + GetContents().plates));
            
        }
    }
}
