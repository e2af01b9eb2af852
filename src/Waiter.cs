/*
 * A staff member that picks its work from five behaviour blocks by priority. Each frame it runs
 * the base update, derives a target speed from the agent's average path length, and scales
 * animation speed to walking speed. UpdateState handles firing first. It then scans priority
 * levels 3 down to 0 and asks each block at that level for an order, and the first hit clears the
 * rest timer. If no block yields, DisposeOfPlate deals with whatever is held, tries a few fallback
 * orders and otherwise accumulates rest time.
 */
using UnityEngine;
using RennoTo;

[AddComponentMenu("Staff Members/Waiter")]
public class Waiter : StaffMember, IContextMenuObject, ISaveable
{
    public CMData_StaffMember contextData = new CMData_StaffMember();
    protected override void Awake()
    {
        base.Awake();
        contextData.waiter = this;
        // Every priority starts as Normal; Load later overwrites the first four.
        for(int i = 0; i < priorities.Length; i++)
        {
            priorities[i] = Priotity.Normal;
        }
    }

    float t;
    public bool cleanFirst = true;
    public GameObject toiletBrush;
    [Range(0,1)]
    public float speedCompenstationAmount;
    bool isLoaded = false;
    public Priotity[] priorities = new Priotity[5];
    public float targetSpeed;
    public float lastRestTime;
    public float totalRestTime;

    protected override void Update()
    {
        base.Update();
        float approxLenght = (agent.avaragePathLength / 4) * 2.5f;
        // For example, an average path length of 8 gives 8/4*2.5 = 5. With a compensation of 0.5
        // the lerp gives 3.75, which is clamped to 3.
        targetSpeed = Mathf.Clamp(Mathf.Lerp(2.5f, approxLenght, speedCompenstationAmount), 1.5f, 3f);
        anim.speed = 1;
        if (!agent.HasReachedDestination)
        {
            // At an agent speed of 2.5 the animation plays at normal rate, and at 3 it plays 1.2
            // times faster.
            anim.speed = (agent.speed / 2.5f);
        }
    }

    protected override void Start()
    {
        base.Start();

        Singleton<ObjectManager>.Instance.AddToDynamicHideables(gameObject);

        // Load leaves blocks as a four-element array of nulls. So unless blocks[0] is filled
        // before Start, this branch rebuilds the full five blocks after loading as well.
        if (!isLoaded || contextData.blocks[0] == null) //either deserialized, then blocks[0] is not null with deserialization script,
                                                        //  or creation, then initialzie contextdata.
        {
            // Block order must match the priorities array index: 0 Serving, 1 Cooking, 2
            // DishWashing, 3 Cleaning, 4 Reseaching.
            contextData.blocks = new BehaviourBlock[5];
            contextData.blocks[0] = new Serving();
            contextData.blocks[1] = new Cooking();
            contextData.blocks[2] = new DishWashing();
            contextData.blocks[3] = new Cleaning();
            contextData.blocks[4] = new ReseachingBehaviourBlock();
            // The rest clock starts from now only when the blocks are created here.
            lastRestTime = Time.time;
        }
        broom.SetActive(false);
        toiletBrush.SetActive(false);
    }
         
    protected override Order[] UpdateState()
    {
        Order[] order = null;
        if(fired)
        {
            if (FireStaffMember())
                return null;
        }

        // Levels are compared with the enum's int value from 3 down to 0. Within a level, the
        // lower block index wins; for example, Serving is checked before Cleaning when both share
        // a level. Blocks whose priority is None are skipped.
        for (int i = 3; i >= 0; i--)
        {
            for (int j = 0; j < contextData.blocks.Length; j++)
            {

                // priorities is indexed by block position, so it must be at least as long as
                // blocks.
                if ((int)priorities[j] == i && priorities[j] != Priotity.None)
                {
                    order = contextData.blocks[j].GetOrder(this);
                    if (order != null)
                        return ReturnOrder(order);
                }
                    
            }
        }

        return DisposeOfPlate();
    }

    /// <summary>
    /// Gets rid of what the carrier holds before idling. Food is delivered or put on a counter. A
    /// plate that cannot go anywhere is turned empty and sent to the cabinet. Ingredients are
    /// destroyed, and an undeliverable glass is marked dirty. After that, wine, chicken and
    /// glass-filling orders are tried.
    /// </summary>
    Order[] DisposeOfPlate()
    {
        Plate plate = plateCarrier.platePivot.GetComponentInChildren<Plate>();
        Order[] order = null;
        if ( plate != null)
        {
            if(plate.plateState == PlateState.Food)
            {
                order = Singleton<OrderManager>.Instance.RequestOrder(typeof(DeliverFood), this);
                if (order != null) return ReturnOrder(order);

                order = Singleton<OrderManager>.Instance.RequestOrder(typeof(PutPizzaOnCounter), this);
                if (order != null) return ReturnOrder(order);

                // Food with nowhere to go becomes dirty here and then empty in the next check, so
                // the plate returns to the cabinet as an empty plate.
                plate.ChangeState(PlateState.Dirty);
                plateCarrier.type = CarrieableItemType.Plate.Dirty;
            }

            if(plate.plateState == PlateState.Dirty)
            {
                plate.ChangeState(PlateState.Empty);
                plateCarrier.type = CarrieableItemType.Plate.Empty;
            }

            order = Singleton<OrderManager>.Instance.RequestOrder(typeof(PutPlateOrGlassBackInCabinet), this);
            if (order != null) return ReturnOrder(order);
        }

        // A held ingredient is destroyed outright, with no order.
        if(plateCarrier.platePivot.GetComponentInChildren<Ingredient>() != null)
        {
            plateCarrier.DestroyItem();            
        }

        Glass glass = plateCarrier.platePivot.GetComponentInChildren<Glass>();
        if(glass != null)
        {
            order = Singleton<OrderManager>.Instance.RequestOrder(typeof(DeliverBeer), this);
            if (order != null) return ReturnOrder(order);

            // No order is returned for a dirty glass here, so the waiter keeps holding it while
            // the remaining requests are tried.
            plateCarrier.type = CarrieableItemType.Glass.Dirty;
            glass.SetToDirty();
        }

        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(AddWine), this);
        if (order != null) return ReturnOrder(order);

        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(CollectChicken), this);
        if (order != null) return ReturnOrder(order);

        order = Singleton<OrderManager>.Instance.RequestOrder(typeof(FillGlass), this);
        if (order != null) return ReturnOrder(order);

        // Reached only when no order is found: lastRestTime marks the latest idle frame, and
        // totalRestTime grows until ReturnOrder resets it.
        lastRestTime = Time.time;
        totalRestTime += Time.deltaTime;

        return null;
    }

    /// <summary>
    /// Every returned order passes through here, which zeroes the accumulated rest time.
    /// </summary>
    Order[] ReturnOrder(Order[] order)
    {
        totalRestTime = 0;
        return order;
    }

    public RennoTo.ContextMenuData GetContextMenuData()
    {
        return contextData;
    }

    public void Save(GameDataWriter writer)
    {
        writer.Write(staffname);
        writer.Write(transform.position);
        // Only the first four priorities are written, and Load reads the same four, so index 4 is
        // not saved.
        for (int i = 0; i < 4; i++)
        {
            writer.Write((int)priorities[i]);
        }
    }

    public void Load(GameDataReader reader)
    {
        // The name is read only for save versions above 5; older saves leave staffname unchanged.
        if (reader.version > 5)
            staffname = reader.ReadString();

        transform.position = reader.ReadVector3();
        // Tells Start that this waiter came from a save.
        isLoaded = true;
        contextData.blocks = new BehaviourBlock[4];
        for (int i = 0; i < 4; i++)
        {
            priorities[i] = (Priotity) reader.ReadInt();
        }
    }
}
