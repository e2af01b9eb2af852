/*
 * A beer or wine glass that tracks whether it is empty, full or dirty and posts matching staff
 * orders on its Interactable. Awake offers a GetGlass order and listens for the Beer component's
 * reset to mark the glass full. Becoming dirty withdraws every order and posts a CleanGlass order.
 * Save and Load handle the same fields in the same order, and Load rebuilds the orders from the
 * saved type.
 */
using UnityEngine;

public class Glass : CarrieableItem, ISaveable
{
    Interactable interactable;

    public Seat seat;

    public DishItem beer;
    public Beer beerObject;
    public glasstypes glasstype;

    public void Awake()
    {
        if (glasstype == glasstypes.beerglass)
            type = CarrieableItemType.Glass.Empty;
        else
            type = CarrieableItemType.WineGlass.Empty;

        interactable = GetComponent<Interactable>();
        interactable.SubmitOrder(new GetGlass(this.gameObject));

        beerObject = GetComponent<Beer>();
        // Falls back to the children when the Beer component is not on the glass itself.
        if (beerObject == null)
            beerObject = GetComponentInChildren<Beer>();

        beerObject.beerReset += GlassFull;

        ObjectManager.Instance.AddToDynamicHideables(gameObject);
    }

    void GlassFull()
    {
        type = CarrieableItemType.Glass.Full;
    }

    public void GlassCleanable()
    {
        // SetToDirty cancels the orders first, so the earlier GetGlass order is gone before
        // CleanGlass is posted.
        SetToDirty();
        interactable.SubmitOrder(new CleanGlass(gameObject, seat));
    }

    public void SetToDirty()
    {
        interactable.CancelAllOrders();
        type = CarrieableItemType.Glass.Dirty;
    }

    public override void Save(GameDataWriter writer)
    {
        base.Save(writer);

        // A flag comes before the chair position so Load knows whether to read a Vector3. Load
        // must read these values in exactly this order.
        writer.Write(seat != null && seat.chair != null);
        if (seat != null && seat.chair != null)
        {
            writer.Write(seat.chairDefaultPostion);
        }

        writer.Write(beerObject.timeSinceStart);
        writer.Write((int)type);
    }

    public override void Load(GameDataReader reader)
    {
        // Taken again here because Load can run before Awake has set them.
        beerObject = GetComponentInChildren<Beer>();
        interactable = GetComponent<Interactable>();
        base.Load(reader);

        if (glasstype == glasstypes.beerglass)
            StorageManager.Instance.glasses.Add(gameObject);
        else
            StorageManager.Instance.wineGlasses.Add(gameObject);

        if (reader.ReadBool())
        {
            // The seat is looked up again from the saved chair position. When the flag is false,
            // the seat field is left as it was.
            this.seat = SeatManager.Instance.GetSeat(reader.ReadVector3());
        }

        interactable.CancelAllOrders();

        beerObject.timeSinceStart = reader.ReadFloat();
        CarrieableItemType type = (CarrieableItemType)reader.ReadInt();

        // An empty glass resets its drink and a dirty one gets its CleanGlass order back. Any
        // other type only restores the type field.
        if(type == CarrieableItemType.Glass.Empty)
        {
            beerObject.ResetConsumeable();
        }
        else if(type == CarrieableItemType.Glass.Dirty)
        {
            interactable.SubmitOrder(new CleanGlass(gameObject, seat));
        }

        this.type = type;
    }
}
