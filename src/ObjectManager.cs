/*
 * Keeps a registry of placed objects keyed by GameObject instance ID, with a count of placed
 * objects per Item, and hooks each new object into the manager that uses it according to its item
 * type. Chairs and bar stools are joined to neighbouring tables or bar counters as Seat records:
 * seatMapping maps chair IDs to seats and tableMapping maps table IDs to tables.
 * RequestObjectRemoval and ObjectIsMoveable run busy checks by type before anything is removed or
 * moved. Update turns input into the shared static placement mode and raises placementModeChanged,
 * and LateUpdate moves moving objects between the two floor layers. Save and Load write and replay
 * placed objects by item name through ObjectPlacer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ObjectManager : Singleton<ObjectManager>, ISaveable
{
    /// <summary>
    /// Added to by AddObject and AddObjectObjectOnly with Dictionary.Add, so registering the same
    /// instance ID twice throws.
    /// </summary>
    private Dictionary<int, ObjectInfo> objects = new Dictionary<int, ObjectInfo>();
    /// <summary>
    /// Static, so every reader sees one mode. Update sometimes assigns it directly, which leaves
    /// modeChanged unset.
    /// </summary>
    public static PlacementMode placementMode { get; private set; } = PlacementMode.None;
    public event ObjectPlaced objectPlaced;
    public event ObjectPlaced objectRemoved;
    public event System.Action placementModeChanged;
    public bool Loaded { get; private set; }
    /// <summary>
    /// The mode for which placementModeChanged was last raised. Update compares against it to raise
    /// the event once per change.
    /// </summary>
    PlacementMode prevPlacementMode;
    /// <summary>
    /// Mapped by name in Awake. The name is also the key that Save writes and Load looks up, so two
    /// items with the same name make Awake throw.
    /// </summary>
    public Item[] items;
    ObjectPlacer placer;

    Grid grid;
    /// <summary>
    /// Set by SetPlacementMode and cleared at the end of every Update. While it is set, a left
    /// click over UI does not reset the mode, so a mode chosen since the last Update survives that
    /// click.
    /// </summary>
    bool modeChanged;

    private Dictionary<int, Seat> seatMapping = new Dictionary<int, Seat>();
    private Dictionary<int, Table> tableMapping = new Dictionary<int, Table>();
    /// <summary>
    /// Incremented by AddObject and decremented by RemoveObject. AddObjectObjectOnly does not touch
    /// it.
    /// </summary>
    private Dictionary<Item, int> placedItems = new Dictionary<Item, int>();
    public List<ObjectInfo> wallAndWindowDecorations = new List<ObjectInfo>();

    List<Hideable> hidables = new List<Hideable>();
    /// <summary>
    /// Objects whose floor is checked again every LateUpdate, each stored with the position it had
    /// at the last check.
    /// </summary>
    List<Hideable> dynamicHidables = new List<Hideable>();

    private Dictionary<string, Item> itemMap = new Dictionary<string, Item>();

    protected override void Awake()
    {
        base.Awake();
        grid = GetComponent<Grid>();
        placer = GetComponent<ObjectPlacer>();
        for (int i = 0; i < items.Length; i++)
        {
            itemMap.Add(items[i].name, items[i]);
        }

        floor1Layer = LayerMask.NameToLayer("Default");
        floor2Layer = LayerMask.NameToLayer("Floor2");
    }

    /// <summary>
    /// Precondition: when the cell holds a tree, cell.objectID must be registered in objects, or
    /// the lookup throws.
    /// </summary>
    public void BuyLand(GridCell cell)
    {
        cell.landOwned = true;
        if (cell.type == itemType.Tree && !LeaveItemOnBoughtLand)
        {
            GameObject obj = objects[cell.objectID].obj;
            placer.RemoveItem(obj, false, false);
        }
    }

    bool removeCanceled;
    public bool LeaveItemOnBoughtLand;
    void Update()
    {
        // Holding the left button buys every buyable, unowned cell the cursor passes over that is
        // empty or holds a tree, so one drag can buy many cells. Each purchase happens only if
        // spending 5 succeeds. A click over UI leaves the mode directly.
        if (placementMode == PlacementMode.LandBuying)
        {
            if (Input.GetMouseButton(0) && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                placementMode = PlacementMode.None;
                return;
            }

            GridCell cell = grid.CellFromWorldPoint(grid.MouseWorldPosition);
            if (cell != null)
            {
                if (cell.landBuyable && Input.GetMouseButton(0) && !cell.landOwned)
                {
                    if (!cell.occupied || cell.type == itemType.Tree)
                    {
                        // The cell's world position raised by one unit is passed along with the
                        // amount.
                        if (Singleton<MoneyManager>.Instance.SpendMoney(grid.CellFromWorldPoint(grid.MouseWorldPosition).worldPosition + Vector3.up, 5, MoneyType.Other))
                        {
                            BuyLand(cell);
                            grid.UpdateFences();

                        }

                    }
                }
            }
        }

        // Escape, or releasing the right button when the camera did not rotate, cancels any mode
        // through SetPlacementMode.
        if (Input.GetKey(KeyCode.Escape) || (Input.GetMouseButtonUp(1) && !CameraControlls.Instance.rotated))
        {
            SetPlacementMode(PlacementMode.None);
        }

        // A left press over UI drops the mode, unless a mode was set since the last Update.
        if (Input.GetMouseButtonDown(0) && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && !modeChanged)
        {
            // Remembers that Edit was cancelled by this click, so ToggleDeleteMode, called by
            // the same Delete button, turns Edit off instead of back on. The flag clears on
            // mouse release.
            if (placementMode == PlacementMode.Edit)
                removeCanceled = true;
            placementMode = PlacementMode.None;
        }

        if (Input.GetMouseButtonUp(0))
            removeCanceled = false;

        // Runs however the mode changed, including direct assignments, and fires only in the frame
        // after the change is seen.
        if (placementMode != prevPlacementMode)
        {
            prevPlacementMode = placementMode;
            if (placementModeChanged != null) placementModeChanged();
        }
        modeChanged = false;
    }

    private void LateUpdate()
    {
        UpdateDynamicHideables();
    }
    /// <summary>
    /// Walks backwards so RemoveAt does not skip the next entry. Entries whose object was destroyed
    /// compare equal to null and are dropped. The layer is reassigned only when the floor index
    /// changes, for example a waiter moving from floor 0 to floor 1. The stored position is
    /// refreshed on any movement.
    /// </summary>
    public void UpdateDynamicHideables()
    {
        for (int i = dynamicHidables.Count - 1; i >= 0; i--)
        {
            if (dynamicHidables[i].gameObject == null)
            {
                dynamicHidables.RemoveAt(i);
                continue;
            }

            if (dynamicHidables[i].previousPosition != dynamicHidables[i].gameObject.transform.position)
            {
                if (grid.PositionToLayer(dynamicHidables[i].previousPosition) != grid.PositionToLayer(dynamicHidables[i].gameObject.transform.position))
                {
                    MoveObjectToLayer(dynamicHidables[i].gameObject);
                }
                dynamicHidables[i].previousPosition = dynamicHidables[i].gameObject.transform.position;
            }
        }
    }

    /// <summary>
    /// Returns null for an unregistered ID instead of throwing; the cabinet checks depend on this
    /// for cells with no secondary object.
    /// </summary>
    public ObjectInfo GetObject(int instanceID)
    {
        if (objects.ContainsKey(instanceID)) return objects[instanceID];
        return null;
    }

    /// <summary>
    /// Precondition: the object was added through AddObject. Otherwise placedItems has no key for
    /// its item and the decrement throws.
    /// </summary>
    public void RemoveObject(int instanceID)
    {
        placedItems[objects[instanceID].objectItem]--;
        objects.Remove(instanceID);
    }

    /// <summary>
    /// Returns 0 for an item that was never placed. Once an item has been placed, its key stays
    /// even after the count falls back to 0.
    /// </summary>
    public int ItemCount(Item item)
    {
        if (!placedItems.ContainsKey(item))
            return 0;
        return placedItems[item];
    }
    public bool ItemIsPresent(Item type)
    {
        if (placedItems.ContainsKey(type) && placedItems[type] > 0)
            return true;
        return false;
    }
    /// <summary>
    /// Checks the neighbours of the chair's first cell. A chair matches only an occupied Table cell
    /// and a bar stool only an occupied BarCounter cell, so at most one of the two ID loops can
    /// find something. The first loop picks the cell the seat turns to face. With no match, no seat
    /// is created, and AddTable links the chair later. Precondition: the matched objectID must be
    /// in tableMapping.
    /// </summary>
    public void AddChair(int instanceID, ObjectInfo info)
    {
        SeatType seatType = SeatType.RegularSeat;
        List<GridCell> cells = grid.GetNeighbours(info.cells[0], false);
        bool foundSeat = false;
        int objectID = 0;

        GridCell cell = null;

        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i].occupied)
            {
                if ((cells[i].type == itemType.Table && info.objectItem.type == itemType.Chair)
                    || (cells[i].type == itemType.BarCounter && info.objectItem.type == itemType.BarStool))
                {
                    cell = cells[i];
                    break;
                }
            }
        }

        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i].type == itemType.Table && info.objectItem.type == itemType.Chair)
            {
                if (cells[i].occupied)
                {
                    foundSeat = true;
                    objectID = cells[i].objectID;
                    seatType = SeatType.RegularSeat;
                    break;
                }
            }
        }
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i].type == itemType.BarCounter && info.objectItem.type == itemType.BarStool)
            {
                if (cells[i].occupied)
                {
                    foundSeat = true;
                    objectID = cells[i].objectID;
                    seatType = SeatType.BarSeat;
                    break;
                }
            }
        }

        if (foundSeat)
        {
            if (cell != null)
            {
                // Turns the seat to look from its own position toward the centre of the matched
                // cell.
                info.obj.transform.rotation = Quaternion.LookRotation(cell.worldPosition - info.obj.transform.position);
            }
            CreateNewSeat(info.obj.transform, tableMapping[objectID], instanceID, seatType);
        }
    }

    /// <summary>
    /// Creates a Table under the table's ID, then scans the neighbours of every table cell. Each
    /// chair (for a table) or bar stool (for a bar counter) found there is turned toward that cell
    /// and made a seat. A table with several cells can reach the same chair from more than one
    /// cell.
    /// </summary>
    public void AddTable(int instanceID, ObjectInfo info)
    {
        Table table = new Table();
        tableMapping.Add(instanceID, table);
        for (int i = 0; i < info.cells.Length; i++)
        {
            List<GridCell> cells = grid.GetNeighbours(info.cells[i], false);

            //Connect the two seats if there is a chair near the table
            for (int j = 0; j < cells.Count; j++)
            {
                if (cells[j].type == itemType.Chair && cells[j].occupied && info.objectItem.type == itemType.Table)
                {
                    GameObject obj = objects[cells[j].objectID].obj;
                    // A chair that already has a seat on its cell and does not face this cell is
                    // skipped, so a chair already turned toward another table cell keeps that
                    // seat.
                    if (Singleton<SeatManager>.Instance.GetSeat(grid.CellFromWorldPoint(obj.transform.position).worldPosition) != null && obj.transform.rotation != Quaternion.LookRotation(info.cells[i].worldPosition - cells[j].worldPosition))
                        continue;
                    obj.transform.rotation = Quaternion.LookRotation(info.cells[i].worldPosition - cells[j].worldPosition);
                    CreateNewSeat(obj.transform, table, cells[j].objectID, SeatType.RegularSeat);
                }

                if (cells[j].type == itemType.BarStool && cells[j].occupied && info.objectItem.type == itemType.BarCounter)
                {
                    GameObject obj = objects[cells[j].objectID].obj;
                    if (Singleton<SeatManager>.Instance.GetSeat(grid.CellFromWorldPoint(obj.transform.position).worldPosition) != null && obj.transform.rotation != Quaternion.LookRotation(info.cells[i].worldPosition - cells[j].worldPosition))
                        continue;
                    obj.transform.rotation = Quaternion.LookRotation(info.cells[i].worldPosition - cells[j].worldPosition);
                    CreateNewSeat(obj.transform, table, cells[j].objectID, SeatType.BarSeat);
                }
            }
        }
    }

    /// <summary>
    /// Adds newID only if it is absent; an existing mapping for newID is never overwritten. oldID
    /// is dropped only when it points to this same seat and differs from newID, so re-linking a
    /// chair under its own ID keeps the entry.
    /// </summary>
    public void ReplaceChair(int newID, int oldID, Seat seat)
    {
        if (!seatMapping.ContainsKey(newID))
        {
            seatMapping.Add(newID, seat);
        }
        if (seatMapping.ContainsKey(oldID))
        {
            if (seatMapping[oldID] == seat && oldID != newID)
            {
                seatMapping.Remove(oldID);
            }
        }
    }

    public void RemoveTable(int instanceID)
    {
        tableMapping.Remove(instanceID);
    }


    /// <summary>
    /// SeatManager finds seats by the world position of the chair's cell. If a seat already exists
    /// there, it is reused and bound to this chair, table and objectID. Otherwise a new seat is
    /// created and registered in seatMapping and SeatManager.
    /// </summary>
    Seat CreateNewSeat(Transform chair, Table table, int objectID, SeatType seatType)
    {
        Seat oldSeat = Singleton<SeatManager>.Instance.GetSeat(grid.CellFromWorldPoint(chair.transform.position).worldPosition);
        if (oldSeat != null)
        {
            if (oldSeat.table == table || Singleton<SeatManager>.Instance.GetSeatState(oldSeat) == SeatState.Empty)
            {
                // The seat leaves its current table's list only if that table is the same one or
                // the seat is empty. The check below keeps it from being listed twice on the new
                // table.
                oldSeat.table.seats.Remove(oldSeat);
            }

            ReplaceChair(objectID, oldSeat.chairID, oldSeat);
            oldSeat.chairID = chair.gameObject.GetInstanceID();
            oldSeat.chairPosition = chair.transform.position;
            // CleanSeat runs only for an empty seat that had lost its chair.
            if (oldSeat.chair == null && Singleton<SeatManager>.Instance.GetSeatState(oldSeat) == SeatState.Empty)
            {
                oldSeat.chair = chair;
                oldSeat.CleanSeat();
            }
            oldSeat.chair = chair;
            oldSeat.table = table;
            oldSeat.ObjectID = objectID;

            if (!table.seats.Contains(oldSeat))
            {
                table.seats.Add(oldSeat);
            }

            return oldSeat;
        }

        Seat newSeat = new Seat(chair, table, objectID, seatType);
        // Dictionary.Add throws if objectID already maps to a seat.
        seatMapping.Add(objectID, newSeat);
        Singleton<SeatManager>.Instance.AddSeat(newSeat, table);
        return newSeat;
    }

    /// <summary>
    /// Hooks the object into its type's manager first, then registers it, sets its floor layer,
    /// bumps the item count, and finally raises objectPlaced. Types without a case are only
    /// registered and counted.
    /// </summary>
    public void AddObject(int instanceID, ObjectInfo info)
    {
        switch (info.objectItem.type)
        {
            case itemType.RatTrap:
                Singleton<KitchenManager>.Instance.ratTraps.Add(info.obj.transform);
                break;
            case itemType.Fridge:
                Singleton<KitchenManager>.Instance.fridges.Add(info.obj.GetComponent<Fridge>());
                break;
            case itemType.Shelf:
                Singleton<StorageManager>.Instance.shelfs.Add(info.obj.GetComponent<StorageRack>());
                break;
            case itemType.Chair:
                AddChair(info.obj.GetInstanceID(), info);
                break;
            case itemType.BarStool:
                AddChair(info.obj.GetInstanceID(), info);
                break;
            case itemType.Table:
                AddTable(info.obj.GetInstanceID(), info);
                break;
            case itemType.BarCounter:
                AddTable(info.obj.GetInstanceID(), info);
                break;
            case itemType.Oven:
                // Each oven placed becomes the kitchen, replacing the previous one.
                Singleton<Restaurant>.Instance.kitchen = info.obj.transform;
                Singleton<KitchenManager>.Instance.furnaces.Add(info.obj.GetComponent<Furnace>());
                Singleton<KitchenManager>.Instance.plateHolders.Add(info.obj.GetComponent<Furnace>());
                break;
            case itemType.DoughMixer:
                Singleton<KitchenManager>.Instance.mixer.Add(info.obj.GetComponent<DoughMixer>());
                break;
            case itemType.DeepFryer:
                var fryers = info.obj.GetComponentsInChildren<Basket>();
                for (int i = 0; i < fryers.Length; i++)
                {
                    Singleton<KitchenManager>.Instance.baskets.Add(fryers[i]);
                }
                break;
            case itemType.Waiter:
                Singleton<WaiterManager>.Instance.waiters.Add(info.obj.GetComponent<StaffMember>());
                break;
            case itemType.Cabinet:
                Singleton<KitchenManager>.Instance.counters.Add(info.obj.GetComponent<Counter>());
                Singleton<KitchenManager>.Instance.plateHolders.Add(info.obj.GetComponent<Counter>());
                if (info.obj.GetComponentInChildren<Cabinet>() != null) {
                    Singleton<StorageManager>.Instance.cabinets.Add(info.obj.GetComponent<Cabinet>());
                }
                break;
            case itemType.Dishwasher:
                Singleton<KitchenManager>.Instance.dishWashers.Add(info.obj.GetComponent<DishWasher>());
                break;
            case itemType.BeerTap:
                Singleton<KitchenManager>.Instance.beerTap = info.obj.transform;
                break;
            case itemType.Slotmachine:
                // Keyed by position, so a second slot machine at the same position makes Add
                // throw. Toilets below follow the same rule.
                Singleton<Restaurant>.Instance.slotmachines.Add(info.obj.transform.position, info.obj.GetComponent<SlotMachine>());
                info.obj.GetComponent<SlotMachine>().Init();
                break;
            case itemType.Toilet:
                Singleton<Restaurant>.Instance.toilets.Add(info.obj.transform.position, info.obj.GetComponent<Toilet>());
                info.obj.GetComponent<Toilet>().Init();
                break;
            case itemType.WindowDecoration:
                wallAndWindowDecorations.Add(info);
                break;
            case itemType.WallDecoration:
                wallAndWindowDecorations.Add(info);
                break;
            case itemType.Stair:
                // The stairs are entered into the grid before their Start is called directly.
                grid.PlaceStairs(info.cells, info);
                info.obj.GetComponent<Stairs>().Start();
                break;
        }

        objects.Add(instanceID, info);
        MoveObjectToLayer(info.obj);
        if (!placedItems.ContainsKey(info.objectItem))
            placedItems.Add(info.objectItem, 0);
        placedItems[info.objectItem]++;
        if (objectPlaced != null)
            objectPlaced(info);
    }
    //These were added for level editing purposes and cannot be used in game
    public void AddObjectObjectOnly(int instanceID, ObjectInfo info)
    {
        MoveObjectToLayer(info.obj);

        objects.Add(instanceID, info);
        if (objectPlaced != null)
            objectPlaced(info);
    }

    
    /// <summary>
    /// Returns false for an unknown ID or a busy object, and leaves it unchanged. On success it
    /// unhooks the object from the other managers and raises objectRemoved, but the entry stays in
    /// objects; RemoveObject drops it and decrements the count.
    /// </summary>
    public bool RequestObjectRemoval(int instanceID)
    {
        if (!objects.ContainsKey(instanceID))
            return false;

        switch (objects[instanceID].objectItem.type)
        {
            case itemType.Chair:
                if (seatMapping.ContainsKey(instanceID))
                {
                    // A seat that is not empty stays in SeatManager, but it loses its chair either
                    // way.
                    if (Singleton<SeatManager>.Instance.GetSeatState(seatMapping[instanceID]) == SeatState.Empty)
                        Singleton<SeatManager>.Instance.RemoveSeat(seatMapping[instanceID]);

                    seatMapping[instanceID].RemoveChair();
                    seatMapping.Remove(instanceID);
                }
                break;
            case itemType.BarStool:
                if (seatMapping.ContainsKey(instanceID))
                {
                    if (Singleton<SeatManager>.Instance.GetSeatState(seatMapping[instanceID]) == SeatState.Empty)
                        Singleton<SeatManager>.Instance.RemoveSeat(seatMapping[instanceID]);

                    seatMapping[instanceID].RemoveChair();
                    seatMapping.Remove(instanceID);
                }
                break;
            case itemType.Table:
                // A table is refused while any of its seats is not empty.
                for (int i = 0; i < tableMapping[instanceID].seats.Count; i++)
                {
                    if (Singleton<SeatManager>.Instance.GetSeatState(tableMapping[instanceID].seats[i]) != SeatState.Empty)
                        return false;
                }

                // Walks backwards, so indices stay valid if RemoveSeat takes entries out of this
                // list during the loop.
                for (int i = tableMapping[instanceID].seats.Count - 1; i >= 0; i--)
                {
                    if (tableMapping[instanceID].seats[i].chair != null)
                        seatMapping.Remove(tableMapping[instanceID].seats[i].ObjectID);
                    Singleton<SeatManager>.Instance.RemoveSeat(tableMapping[instanceID].seats[i]);
                }
                RemoveTable(instanceID);
                break;
            case itemType.Oven:
                Furnace furnace = objects[instanceID].obj.GetComponent<Furnace>();
                // An oven with food inside cannot be removed.
                if (furnace.foodInOven)
                    return false;
                furnace.interactable.CancelOrders();
                Singleton<KitchenManager>.Instance.furnaces.Remove(furnace);
                Singleton<KitchenManager>.Instance.plateHolders.Remove(furnace);
                // The most recently placed oven left becomes the kitchen again.
                List<Furnace> furnaces = Singleton<KitchenManager>.Instance.furnaces;
                if (Singleton<Restaurant>.Instance.kitchen == furnace.transform)
                    Singleton<Restaurant>.Instance.kitchen = furnaces.Count > 0 ? furnaces[furnaces.Count - 1].transform : null;
                break;
            case itemType.Cabinet:
                Counter counter = objects[instanceID].obj.GetComponent<Counter>();
                // An enabled counter is refused unless its interactable holds a PutPizzaOnCounter
                // order.
                if (counter.enabled && !counter.interactable.OrdersContainsType(typeof(PutPizzaOnCounter)))
                    return false;

                //Check if there is something on the cutting board
                GridCell cell = Singleton<Grid>.Instance.CellFromWorldPoint(counter.transform.position);
                ObjectInfo secondaryObject = GetObject(cell.secondaryObjectID);
                GameObject obj = null;
                if (secondaryObject != null) obj = secondaryObject.obj;
                if (obj != null && obj.GetComponent<CuttingBoard>() != null)
                {
                    // A cutting board whose current order's activity is not CutFood blocks removal
                    // and shows a hint. GetOrder is expected to return an order here.
                    if (obj.GetComponent<Interactable>().GetOrder().GetActivity().GetType() != typeof(CutFood))
                    {
                        Singleton<PlacementHints>.Instance.SetText("物品正在使用中");
                        return false;
                    }
                }
                if (counter.gameObject.GetComponent<Cabinet>() != null) {
                    Singleton<StorageManager>.Instance.cabinets.Remove(counter.gameObject.GetComponent<Cabinet>());
                }
                counter.interactable.CancelOrders();
                Singleton<KitchenManager>.Instance.counters.Remove(counter);
                Singleton<KitchenManager>.Instance.plateHolders.Remove(counter);
                break;
            case itemType.DoughMixer:
                DoughMixer mixer = objects[instanceID].obj.GetComponent<DoughMixer>();

                // Removal is allowed only when the mixer's current order exists and its activity
                // is UseMixer.
                if (mixer.interactable.GetOrder() == null || mixer.interactable.GetOrder().GetActivity().GetType() != typeof(UseMixer))
                    return false;

                mixer.interactable.CancelOrders();
                Singleton<KitchenManager>.Instance.mixer.Remove(mixer);
                break;
            case itemType.DeepFryer:
                Basket[] baskets = objects[instanceID].obj.GetComponentsInChildren<Basket>();
                for (int i = 0; i < baskets.Length; i++)
                {
                    Interactable interactable = baskets[i].GetComponent<Interactable>();
                    // Every basket must hold a StartFryer or StartChicken order; a single basket
                    // without one blocks the whole fryer.
                    if (!(interactable.OrdersContainsType(typeof(StartFryer))
                            || interactable.OrdersContainsType(typeof(StartChicken))))
                        return false;
                }

                for (int i = 0; i < baskets.Length; i++)
                {
                    Singleton<KitchenManager>.Instance.baskets.Remove(baskets[i]);
                }
                break;
            case itemType.Dishwasher:
                DishWasher dishWasher = objects[instanceID].obj.GetComponent<DishWasher>();
                // A dishwasher is always removable; all of its orders are cancelled.
                dishWasher.gameObject.GetComponent<Interactable>().CancelAllOrders();
                Singleton<KitchenManager>.Instance.dishWashers.Remove(dishWasher);
                break;
            case itemType.RatTrap:
                Singleton<KitchenManager>.Instance.ratTraps.Remove(objects[instanceID].obj.transform);
                break;
            case itemType.Waiter:
                // Staff are never removed here. RemoveStaffMemeber drops them from objects
                // directly.
                return false;
            case itemType.Chef:
                return false;
            case itemType.BarCounter:
                for (int i = 0; i < tableMapping[instanceID].seats.Count; i++)
                {
                    if (Singleton<SeatManager>.Instance.GetSeatState(tableMapping[instanceID].seats[i]) != SeatState.Empty)
                        return false;
                }

                for (int i = tableMapping[instanceID].seats.Count - 1; i >= 0; i--)
                {
                    if (tableMapping[instanceID].seats[i].chair != null)
                        seatMapping.Remove(tableMapping[instanceID].seats[i].ObjectID);
                    Singleton<SeatManager>.Instance.RemoveSeat(tableMapping[instanceID].seats[i]);
                }

                // Unlike the table case, the bar counter's Table is also removed from SeatManager.
                // Its cell type is then reset to None so UpdateBarCells sees the cell as empty.
                Singleton<SeatManager>.Instance.RemoveTable(tableMapping[instanceID]);
                grid.CellFromWorldPoint(objects[instanceID].obj.transform.position).type = itemType.None;
                GetComponent<ObjectPlacer>().UpdateBarCells(grid.CellFromWorldPoint(objects[instanceID].obj.transform.position), false);//Update BarCells
                tableMapping.Remove(instanceID);

                break;
            case itemType.Fridge:
                Singleton<KitchenManager>.Instance.fridges.Remove(GetObject(instanceID).obj.GetComponent<Fridge>());
                break;
            case itemType.Slotmachine:
                // A slot machine is removable only while it holds a PlaySlotmachine order; toilets
                // below use GoToToilet the same way.
                if (objects[instanceID].obj.gameObject.GetComponent<Interactable>().OrdersContainsType(typeof(PlaySlotmachine)))
                {
                    Singleton<Restaurant>.Instance.slotmachines.Remove(objects[instanceID].obj.transform.position);
                    objects[instanceID].obj.gameObject.GetComponent<Interactable>().CancelAllOrders();
                }
                else
                    return false;
                break;
            case itemType.Toilet:
                if (objects[instanceID].obj.gameObject.GetComponent<Interactable>().OrdersContainsType(typeof(GoToToilet)))
                {
                    Singleton<Restaurant>.Instance.toilets.Remove(objects[instanceID].obj.transform.position);
                    objects[instanceID].obj.gameObject.GetComponent<Interactable>().CancelAllOrders();
                }
                else
                    return false;
                break;
            case itemType.WindowDecoration:
                wallAndWindowDecorations.Remove(objects[instanceID]);
                break;
            case itemType.WallDecoration:
                wallAndWindowDecorations.Remove(objects[instanceID]);
                break;
            case itemType.Stair:
                grid.RemoveStairs(GetObject(instanceID).cells, GetObject(instanceID));
                break;

        }

        // Listeners receive the info, which is still registered.
        if (objectRemoved != null) objectRemoved(objects[instanceID]);
        return true;
    }

    /// <summary>
    /// Repeats the busy checks of RequestObjectRemoval without unhooking anything, though the
    /// cabinet check can still show a hint. Chairs and stools are always movable, even when
    /// occupied. Trees, paths and staff never are, types without a case always are, and unknown IDs
    /// give false.
    /// </summary>
    public bool ObjectIsMoveable(int instanceID)
    {
        if (!objects.ContainsKey(instanceID))
            return false;
        switch (objects[instanceID].objectItem.type)
        {
            case itemType.Chair:
                return true;
            case itemType.BarStool:
                return true;
            case itemType.Table:
                for (int i = 0; i < tableMapping[instanceID].seats.Count; i++)
                {
                    if (Singleton<SeatManager>.Instance.GetSeatState(tableMapping[instanceID].seats[i]) != SeatState.Empty)
                        return false;
                }
                break;
            case itemType.Cabinet:
                Counter counter = objects[instanceID].obj.GetComponent<Counter>();
                if (counter.enabled && !counter.interactable.OrdersContainsType(typeof(PutPizzaOnCounter)))
                    return false;

                //Check if there is something on the cutting board
                GridCell cell = Singleton<Grid>.Instance.CellFromWorldPoint(counter.transform.position);
                ObjectInfo secondaryObject = GetObject(cell.secondaryObjectID);
                GameObject obj = null;
                if (secondaryObject != null) obj = secondaryObject.obj;
                if (obj != null && obj.GetComponent<CuttingBoard>() != null)
                {
                    if (obj.GetComponent<Interactable>().GetOrder().GetActivity().GetType() != typeof(CutFood))
                    {
                        Singleton<PlacementHints>.Instance.SetText("Item is in use");
                        return false;
                    }
                }
                break;
            case itemType.Oven:
                if (objects[instanceID].obj.GetComponent<Furnace>().foodInOven)
                    return false;
                break;
            case itemType.DoughMixer:
                DoughMixer mixer = objects[instanceID].obj.GetComponent<DoughMixer>();
                if (mixer.interactable.GetOrder() == null || mixer.interactable.GetOrder().GetActivity().GetType() != typeof(UseMixer))
                    return false;
                break;
            case itemType.DeepFryer:
                Basket[] baskets = objects[instanceID].obj.GetComponentsInChildren<Basket>();
                for (int i = 0; i < baskets.Length; i++)
                {
                    Interactable interactable = baskets[i].GetComponent<Interactable>();
                    if (!(interactable.OrdersContainsType(typeof(StartFryer))
                            || interactable.OrdersContainsType(typeof(StartChicken))))
                        return false;
                }
                break;
            case itemType.Waiter:
                return false;
            case itemType.Chef:
                return false;
            case itemType.BarCounter:
                for (int i = 0; i < tableMapping[instanceID].seats.Count; i++)
                {
                    if (Singleton<SeatManager>.Instance.GetSeatState(tableMapping[instanceID].seats[i]) != SeatState.Empty)
                        return false;
                }
                break;
            case itemType.Tree:
                return false;
            case itemType.Path:
                return false;
            case itemType.Slotmachine:
                if (!objects[instanceID].obj.GetComponent<Interactable>().OrdersContainsType(typeof(PlaySlotmachine)))
                    return false;
                break;
            case itemType.Toilet:
                if (!objects[instanceID].obj.GetComponent<Interactable>().OrdersContainsType(typeof(GoToToilet))) return false;
                break;
        }
        return true;
    }

    public void RemoveStaffMemeber(int objectID)
    {
        objects.Remove(objectID);
    }

    /// <summary>
    /// The int overload takes the mode as a number; entering land buying through it also resets the
    /// grid layer.
    /// </summary>
    public void SetPlacementMode(int mode)
    {
        SetPlacementMode((PlacementMode)mode);
        if (mode == (int)PlacementMode.LandBuying)
            grid.ResetLayer();
    }

    /// <summary>
    /// The mode change is reported by the next Update, not here.
    /// </summary>
    public void SetPlacementMode(PlacementMode mode)
    {
        modeChanged = true;
        placementMode = mode;
    }

    /// <summary>
    /// If this frame's UI click already cancelled Edit (removeCanceled), the toggle keeps the mode
    /// off instead of turning Edit back on.
    /// </summary>
    public void ToggleDeleteMode()
    {
        if (placementMode == PlacementMode.Edit || removeCanceled)
            SetPlacementMode(PlacementMode.None);
        else
            SetPlacementMode(PlacementMode.Edit);
    }

    public bool Contains(GameObject obj)
    {
        if (obj == null) return false;
        return objects.ContainsKey(obj.GetInstanceID());
    }

    int floor1Layer;
    int floor2Layer;
    /// <summary>
    /// A position on floor 0 gives the Default layer and any other floor gives Floor2; for example,
    /// PositionToLayer returning 1 selects Floor2. The whole hierarchy is set.
    /// </summary>
    public void MoveObjectToLayer(GameObject gameObject)
    {
        int layer = floor1Layer;
        if (grid.PositionToLayer(gameObject.transform.position) != 0)
            layer = floor2Layer;

        RecursiveLayerSetting(gameObject, layer);
    }

    public void RecursiveLayerSetting(GameObject gameObject, int layer)
    {
        gameObject.layer = layer;

        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            RecursiveLayerSetting(gameObject.transform.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// Sets the layer now and stores the current position as the baseline for
    /// UpdateDynamicHideables.
    /// </summary>
    public void AddToDynamicHideables(GameObject gameObject)
    {
        MoveObjectToLayer(gameObject);
        dynamicHidables.Add(new Hideable(gameObject.transform.position, gameObject));
    }

    /// <summary>
    /// Returns the object at a zero-based index among registered objects whose item is allowed, in
    /// dictionary enumeration order. Returns null if fewer match; for example, three matches with
    /// index 3 gives null. Any randomness comes from the caller's index.
    /// </summary>
    public GameObject GetRandomObject(HashSet<Item> allowedItems, int index)
    {
        int i = 0;
        foreach(KeyValuePair<int, ObjectInfo> pair in objects)
        {
            if (allowedItems.Contains(pair.Value.objectItem))
            {
                if(i == index)
                {
                    return pair.Value.obj;
                }
                else
                {
                    i++;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Writes the count, then for each object: item name, grid x and y, rotation, floor index, then
    /// a flag with carrier data and a flag with colour data. Load must read the same fields in this
    /// order.
    /// </summary>
    public void Save(GameDataWriter writer)
    {
        writer.Write(objects.Count);
        foreach (var item in objects)
        {
            writer.Write(item.Value.objectItem.name);
            writer.Write(item.Value.gridPos.x);
            writer.Write(item.Value.gridPos.y);
            writer.Write(item.Value.obj.transform.rotation);
            writer.Write(grid.PositionToLayer(item.Value.obj.transform.position));
            ItemCarrier carrier = item.Value.obj.GetComponent<ItemCarrier>();
            writer.Write(carrier != null);
            if (carrier != null)
                Singleton<CarrieableItemSerializer>.Instance.SaveItemCarrier(writer, carrier);

            ColorPickingObject colorPicker = item.Value.obj.GetComponent<ColorPickingObject>();
            writer.Write(colorPicker != null);
            if (colorPicker != null)
                colorPicker.Save(writer);

        }
    }

    /// <summary>
    /// Loaded is set before any item is placed. Every entry's fields are read even when the item
    /// name is unknown, so later entries stay aligned.
    /// </summary>
    public void Load(GameDataReader reader)
    {
        int count = reader.ReadInt();
        this.Loaded = true;
        for (int i = 0; i < count; i++)
        {
            string itemName = reader.ReadString();
            // An unknown name is logged and its entry is read without placing anything.
            if (!itemMap.ContainsKey(itemName))
                Debug.Log(itemName);
            var item = itemMap.ContainsKey(itemName) ? itemMap[itemName] : null;
            var x = reader.ReadInt();
            var y = reader.ReadInt();
            Quaternion rotation = reader.ReadQuaternion();

            var layerOfDepartence = reader.ReadInt();
            // The saved floor index is passed along so the item goes back onto the same floor.
            GameObject itemObject = item != null ? placer.PlaceItem(item, new Vector2Int(x, y), rotation, layerOfDepartence) : null;
            if (reader.ReadBool())
                Singleton<CarrieableItemSerializer>.Instance.LoadItemCarrier(reader, itemObject != null ? itemObject.GetComponent<ItemCarrier>() : null);
            // The colour flag is read only when the save's version is above 7.
            if(reader.version > 7)
                if (reader.ReadBool())
                {
                    if (itemObject != null)
                        itemObject.GetComponent<ColorPickingObject>().Load(reader);
                    else
                        reader.ReadColor();
                }
        }
    }
}
