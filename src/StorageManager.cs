/*
 * Keeps a central record of the restaurant's dishes and ingredients. Every frame it drops
 * destroyed dish references, totals the plates and glasses in cabinets and clean-dish bundles,
 * warns when the menu needs a dish type that no cabinet holds, and advances the two delivery
 * timers, spawning the delivery truck when a timer expires. Orders are built up through
 * ChangeIngredients and AddUtillity. AddIngredients and AddUtillities then place the ordered items
 * onto shelves, fridges and cabinets and charge for them. Save and Load persist inventory, orders,
 * the ingredient timer and each shelf and fridge in one fixed sequence.
 */
using RennoTo;
using System.Collections.Generic;
using UnityEngine;

public class StorageManager : Singleton<StorageManager>, ISaveable
{
    //Lists of main dishes
    public List<GameObject> plates = new List<GameObject>();
    /// <summary>
    /// These lists may hold references to destroyed objects; UpdatePlateAndGlassAmount removes them
    /// every frame before counting.
    /// </summary>
    public List<GameObject> glasses = new List<GameObject>();
    public List<GameObject> wineGlasses = new List<GameObject>();
    public List<GameObject> pans = new List<GameObject>();
    public List<GameObject> cleanDishes = new List<GameObject>();

    /// <summary>
    /// Includes dishes inside clean-dish bundles. AddUtillities compares it against cabinets.Count
    /// * Cabinet.Capacity.
    /// </summary>
    public int cabinetContentAmount;
    /// <summary>
    /// Like cabinetContentAmount, plus every pending slot of utillityOrder.
    /// </summary>
    public int cabinetContentAmountWithOrder;

    //Amounts of different dishes
    public int plateAmount;
    public int glassAmount;
    public int wineGlassAmount;
    /// <summary>
    /// Sum of ordered ingredients excluding Steak and Chicken, which are stored in fridges rather
    /// than on shelves.
    /// </summary>
    public int ingredientsAmount;
    public string storageRackValue;
    public string cabinetValue;

    //Prices of ingredients and utillities
    public int ingredientPrice { get; private set; }
    /// <summary>
    /// Recomputed in every Update as 15 per ordered utility item.
    /// </summary>
    public int utillityPrice { get; private set; }

    //Possible ingredients.
    public GameObject[] ingredientPrefabs;

    //Actual inventory
    public Dictionary<IngredientType, int> ingredientInventory = new Dictionary<IngredientType, int>();

    //List of shelfs and cabinets.
    public List<StorageRack> shelfs;
    public List<Cabinet> cabinets;

    //Delivery truck
    public CarDispenser DeliveryTruckSpawner;

    //Timers for multiple deliveries
    public bool startedIngredientDeliveryTimer;
    public bool startedUtillityDeliveryTimer;

    //How long untill deliveryu arrives
    public float DeliveryTimeSeconds;
    public float DeliveryTimeUtillitySeconds;

    //Timer
    private float DeliveryTimerStart;
    /// <summary>
    /// Counts up from zero while startedIngredientDeliveryTimer is set; the truck is spawned once
    /// it exceeds DeliveryTimeSeconds.
    /// </summary>
    [HideInInspector]
    public float ingredientDeliveryTimer { get; private set; }
    [HideInInspector]
    public float utillityDeliveryTimer { get; private set; }

    //Order
    public bool repeat;
    public Dictionary<IngredientType, int> ingredientOrder = new Dictionary<IngredientType, int>();
    /// <summary>
    /// Four slots used by AddUtillities as 0 beer glasses, 1 plates, 2 pans, 3 wine glasses.
    /// </summary>
    public int[] utillityOrder;

    /// <summary>
    /// Working state for AddOrder: the share of each type already in stock versus its share of the
    /// order.
    /// </summary>
    private Dictionary<IngredientType, float> currentRatio = new Dictionary<IngredientType, float>();
    private Dictionary<IngredientType, float> targetRatio = new Dictionary<IngredientType, float>();



    /// <summary>
    /// Recomputed each frame from cabinet counts and the menu; the warnings in Update are shown
    /// while they are set.
    /// </summary>
    public bool noPlates;
    public bool noGlasses;
    public bool noWineGlasses;

    //Called if an order is reset 
    public event System.Action resetIngredientOrder;
    /// <summary>
    /// Raised after the matching order is cleared, so listeners can refresh their displays.
    /// </summary>
    public event System.Action resetUtillityOrder;

    private  bool loaded;

    //Initilize a few things, such as the delivery timer.
    protected override void Awake()
	{
        base.Awake();
        // Stores the configured delivery time so that AddIngredients can restore
        // DeliveryTimeSeconds after each delivery.
        DeliveryTimerStart = DeliveryTimeSeconds;
        utillityOrder = new int[4];
        // Covers enum values 0 to 5. Save and Load read and write the same six entries in this
        // order.
        for (int i = 0; i < 6; i++)
        {
            ingredientInventory.Add((IngredientType)i, 0);
        }
        // Fills ingredientOrder with a zero entry for every type, so the lookups by key in
        // AddIngredients and Save always find one.
        ResetIngredientOrder();
    }

    private void Update()
    {
        //Update all dishes.
        UpdatePlateAndGlassAmount();

        //Display a hint if there are no dishes.
        bool havePlates = false;
        bool haveGlasses = false;
        bool haveWinneGlasses = false;

        // Only cabinets are checked; dishes in bundles or in the dishwasher do not prevent a
        // warning.
        for (int i = 0; i < cabinets.Count; i++)
        {
            if (cabinets[i].numPlates > 0)
            {
                havePlates = true;
            }
            if (cabinets[i].numGlasses > 0)
            {
                haveGlasses = true;
            }
            if (cabinets[i].numWineGlasses > 0)
            {
                haveWinneGlasses = true;
            }
        }

        // A glass shortage matters only when beer or wine is on the menu.
        noGlasses = !haveGlasses && Singleton<Menu>.Instance.menu.Contains(Singleton<Menu>.Instance.beer);
        noWineGlasses = !haveWinneGlasses && Singleton<Menu>.Instance.menu.Contains(Singleton<Menu>.Instance.wine);

        bool hasHotDishOnMenu = false;
        for (int i = 0; i < Singleton<Menu>.Instance.menu.Count; i++)
        {
            // Any menu item other than beer or wine needs a plate.
            if (Singleton<Menu>.Instance.menu[i].dish.dish != Dish.Beer && Singleton<Menu>.Instance.menu[i].dish.dish != Dish.Wine)
            {
                hasHotDishOnMenu = true;
            }
        }

        noPlates = !havePlates && hasHotDishOnMenu;

        // These run every frame while the flag is set; the third argument is passed through to
        // ShowMessage.
        if (noGlasses)
        {
            Singleton<MessageBox>.Instance.ShowMessage("碗不足", MessageType.Warning, 2);
        }
        if (noPlates)
        {
            Singleton<MessageBox>.Instance.ShowMessage("盘子不足", MessageType.Warning, 2);
        }
        if (noWineGlasses)
        {
            Singleton<MessageBox>.Instance.ShowMessage("红酒杯不足", MessageType.Warning, 2);
        }

        //Update ingredient delivery.
        if (startedIngredientDeliveryTimer)
        {
            ingredientDeliveryTimer += Time.deltaTime;
        }

        // The timer stops before spawning, so the truck is spawned once per expiry.
        if(startedIngredientDeliveryTimer && ingredientDeliveryTimer > DeliveryTimeSeconds)
        {
            startedIngredientDeliveryTimer = false;
            if (DeliveryTruckSpawner != null)
            {
                DeliveryTruckSpawner.SpawnDeliveryTruck(true);
            }
        }

        //Check if the ingredient order is empty
        bool empty = true;
        // The order counts as empty when no type has a positive amount.
        foreach (var kv in ingredientOrder)
        {
            if (kv.Value > 0)
            {
                empty = false;
            }
        }

        //If the IngredientOrder should repeat restart timer.
        if (repeat && !startedIngredientDeliveryTimer && !empty)
        {
            // With repeat on, the timer restarts on the frame after a delivery fires, for as long
            // as the order stays non-empty.
            StartIngredientDeliveryTimer();
        }

        //Update untility order. 
        if (startedUtillityDeliveryTimer)
        {
            utillityDeliveryTimer += Time.deltaTime;
        }

        // The utility timer does not repeat; it runs only after AddUtillity starts it.
        if (startedUtillityDeliveryTimer && utillityDeliveryTimer > DeliveryTimeUtillitySeconds)
        {
            startedUtillityDeliveryTimer = false;
            if (DeliveryTruckSpawner != null)
            {
                DeliveryTruckSpawner.SpawnDeliveryTruck(false);
            }
        }

        //Get total price.
        utillityPrice = 0;
        for (int i = 0; i < utillityOrder.Length; i++)
        {
            utillityPrice += utillityOrder[i] * 15;
        }

        //Get total number of ingredients.
        ingredientsAmount = 0;
        // Steak and Chicken are skipped to match ingredientsAmount's shelf-only meaning.
        foreach (var kv in ingredientOrder)
        {
            if (kv.Key != IngredientType.Steak && kv.Key != IngredientType.Chicken)
            {
                ingredientsAmount += ingredientOrder[kv.Key];
            }
        }

        cabinetContentAmountWithOrder = glassAmount + plateAmount + wineGlassAmount;
        for (int i = 0; i < utillityOrder.Length; i++)
        {
            cabinetContentAmountWithOrder += utillityOrder[i];
        }
    }

    //Buy a plate from a cabinet.
    public bool BuyPlate()
    {
        // Tries the cabinets in list order and stops at the first purchase that succeeds.
        for (int i = 0; i < cabinets.Count; i++)
        {
            if (cabinets[i].BuyPlate())
            {
                return true;
            }
        }
        return false;
    }

    public bool BuyGlass()
	{
        for (int i = 0; i < cabinets.Count; i++)
        {
            if (cabinets[i].BuyGlass())
            {
                return true;
            }
        }
        return false;
    }

    public void StartIngredientDeliveryTimer()
    {
        ingredientDeliveryTimer = 0;
        startedIngredientDeliveryTimer = true;
    }
    public void StartUtillityDeliveryTimer()
    {
        utillityDeliveryTimer = 0;
        startedUtillityDeliveryTimer = true;
    }

    /// <summary>
    /// Pans always go to the first cabinet, and no capacity check is made.
    /// </summary>
    public bool AddPan()
    {
        if (cabinets.Count > 0)
        {
            cabinets[0].AddPan();
            return true;
        }

        return false;
    }
    /// <summary>
    /// force is passed only to the last cabinet, so the earlier cabinets are filled within capacity
    /// first. For example, with two full cabinets and force true, cabinet 0 refuses (force false)
    /// and cabinet 1 accepts past Capacity.
    /// </summary>
    public bool AddPlate(bool force)
    {
        for (int i = 0; i < cabinets.Count; i++)
        {
            if (cabinets[i].AddPlate(i == cabinets.Count - 1 && force))
            {
                return true;
            }
        }

        return false;
    }

    public bool AddGlass(bool force)
    {
        for (int i = 0; i < cabinets.Count; i++)
        {
            if (cabinets[i].AddGlass(i == cabinets.Count - 1 && force))
            {
                return true;
            }
        }

        return false;
    }

    public bool AddWineGlass(bool force)
    {
        for (int i = 0; i < cabinets.Count; i++)
        {
            if (cabinets[i].AddWineGlass(i == cabinets.Count - 1 && force))
            {
                return true;
            }
        }

        return false;
    }

    private void UpdatePlateAndGlassAmount()
    {
        // Iterating backwards keeps RemoveAt from shifting entries that have not been visited yet.
        for (int i = plates.Count - 1; i >= 0; i--)
        {
            if (plates[i] == null)
            {
                plates.RemoveAt(i);
            }
        }
        for (int i = glasses.Count - 1; i >= 0; i--)
        {
            if (glasses[i] == null)
            {
                glasses.RemoveAt(i);
            }
        }
        for (int i = pans.Count - 1; i >= 0; i--)
        {
            if (pans[i] == null)
            {
                pans.RemoveAt(i);
            }
        }
        for (int i = wineGlasses.Count - 1; i >= 0; i--)
        {
            if (wineGlasses[i] == null)
            {
                wineGlasses.RemoveAt(i);
            }
        }

        int dishWasherPlates = 0;
        int dishWasherGlasses = 0;
        int dishWasherWineGlasses = 0;
        // Each bundle holds dishes as numbers rather than objects, so their counts are added
        // separately from the lists.
        for (int i = cleanDishes.Count - 1; i >= 0; i--)
		{
            if (cleanDishes[i].gameObject == null)
            {
                cleanDishes.RemoveAt(i);
            }
            else
            {
                var cleandish = cleanDishes[i].GetComponent<CleanDishes>();
                dishWasherPlates += cleandish.dishes.plates;
                dishWasherGlasses += cleandish.dishes.glasses;
                dishWasherWineGlasses += cleandish.dishes.wineGlasses;
            }
        }

        // Totals include bundled clean dishes, so a full dishwasher load still counts toward owned
        // dishes.
        plateAmount = plates.Count + dishWasherPlates;
        glassAmount = glasses.Count + dishWasherGlasses;
        wineGlassAmount = wineGlasses.Count + dishWasherWineGlasses;
        cabinetContentAmount = glassAmount + plateAmount + wineGlassAmount;
    }

    /// <summary>
    /// Steak and Chicken go to fridges; every other ingredient goes to the first shelf that accepts
    /// it. A warning is shown when every target refuses, and the method returns false.
    /// </summary>
    public bool AddIngredient(GameObject ingredient)
    {
        Ingredient ing = ingredient.GetComponent<Ingredient>();

        if (ing.ingredientType != IngredientType.Chicken && ing.ingredientType != IngredientType.Steak)
        {
            for (int i = 0; i < shelfs.Count; i++)
            {
                if (shelfs[i].AddItem(ing))
                {
                    return true;
                }
            }

            MessageBox.Instance.ShowMessage("储物架已满", MessageType.Warning);
        }

        if (ing.ingredientType == IngredientType.Chicken || ing.ingredientType == IngredientType.Steak)
        {
            for (int i = 0; i < KitchenManager.Instance.fridges.Count; i++)
            {
                if (KitchenManager.Instance.fridges[i].AddIngredient(ing))
				{
                    return true;
				}
            }
            MessageBox.Instance.ShowMessage("冰箱已满", MessageType.Warning);

        }

        return false;
    }

    /// <summary>
    /// Delivers the current ingredientOrder in two groups, fridge meats and then shelf goods, so
    /// each group is interleaved by its own ratios. It then charges ingredientPrice and clears the
    /// order unless repeat is set.
    /// </summary>
    public void AddIngredients(Vector3 position)
    {
        // Restores the configured delivery time captured in Awake.
        DeliveryTimeSeconds = DeliveryTimerStart;

        Dictionary<IngredientType, int> firstOrder = new Dictionary<IngredientType, int>();
        // These are new dictionaries holding copied values, so AddOrder's decrements leave
        // ingredientOrder untouched.
        firstOrder.Add(IngredientType.Steak, ingredientOrder[IngredientType.Steak]);
        firstOrder.Add(IngredientType.Chicken, ingredientOrder[IngredientType.Chicken]);

        Dictionary<IngredientType, int> firstInventory = new Dictionary<IngredientType, int>();
        firstInventory.Add(IngredientType.Steak, ingredientInventory[IngredientType.Steak]);
        firstInventory.Add(IngredientType.Chicken, ingredientInventory[IngredientType.Chicken]);

        AddOrder(firstOrder, firstInventory);

        firstInventory.Clear();
        firstOrder.Clear();
        firstOrder.Add(IngredientType.Patatoes, ingredientOrder[IngredientType.Patatoes]);
        firstOrder.Add(IngredientType.Flour, ingredientOrder[IngredientType.Flour]);
        firstOrder.Add(IngredientType.Tomatoes, ingredientOrder[IngredientType.Tomatoes]);
        firstOrder.Add(IngredientType.Wine, ingredientOrder[IngredientType.Wine]);

        firstInventory.Add(IngredientType.Patatoes, ingredientInventory[IngredientType.Patatoes]);
        firstInventory.Add(IngredientType.Flour, ingredientInventory[IngredientType.Flour]);
        firstInventory.Add(IngredientType.Tomatoes, ingredientInventory[IngredientType.Tomatoes]);
        firstInventory.Add(IngredientType.Wine, ingredientInventory[IngredientType.Wine]);

        AddOrder(firstOrder, firstInventory);

        // The charge is skipped when the price is zero.
        if(ingredientPrice > 0)
        {
            MoneyManager.Instance.SpendMoneyNoCheck(position, ingredientPrice, MoneyType.Ingredients);
        }


        if (!repeat)
        {
            ResetIngredientOrder();
        }
    }

    /// <summary>
    /// Spawns the order one item at a time, each time choosing the type furthest below its share of
    /// the order. For example, with Steak 2 and Chicken 1 and an empty stock, the target is
    /// 0.67/0.33; the picks are Steak, then Chicken (stock 1:0 gives diffs -0.33/+0.33), then
    /// Steak.
    /// </summary>
    private void AddOrder(Dictionary<IngredientType, int> order, Dictionary<IngredientType, int> currentInventory)
    {
        // The target is computed once from the full order, before any item is spawned.
        targetRatio = UpdateRatio(order);

        List<IngredientType> ignoreTypes = new List<IngredientType>();

        int sum = int.MaxValue;
        // Each pass spawns at most one item; the loop ends when every remaining amount sums to
        // zero.
        while (sum > 0)
        {
            sum = 0;
            foreach (var kv in order)
            {
                // Types whose amount has reached zero are excluded, so they cannot be chosen
                // again.
                if (kv.Value <= 0 && !ignoreTypes.Contains(kv.Key))
                {
                    ignoreTypes.Add(kv.Key);
                }
                sum += kv.Value;
            }

            if (sum == 0) //break if we have added all we need
            {
                break;
            }

            currentRatio = UpdateRatio(currentInventory);

            IngredientType type = MostUrgentIngredient(currentRatio, targetRatio, ignoreTypes);

            // Assumes ingredientPrefabs is ordered by IngredientType value.
            var prefab = ingredientPrefabs[(int)type];

            // When storage is full, the rest of that type is dropped by zeroing its amount, so the
            // loop still ends.
            if (!AddIngredient(prefab))
            {
                order[type] = 0;
                continue;
            }

            order[type]--;
            // Both the local stock, which drives the ratios, and the persistent
            // ingredientInventory are incremented.
            currentInventory[type]++;
            ingredientInventory[type]++;
        }
    }

    /// <summary>
    /// The price is fixed before spawning, so items skipped for lack of space are still charged.
    /// </summary>
    public void AddUtillities(Vector3 position)
    {
        int price = 0;
        for (int i = 0; i < utillityOrder.Length; i++)
        {
            price += utillityOrder[i] * 5;
        }

        int loop = 0;
        while (!UtillityOrderIsEmpty())
        {
            // Round-robin over the four slots, one unit per visit, so mixed orders fill the
            // cabinets in alternation rather than by type.
            int index = loop % 4;
            if (index == 0 && utillityOrder[0] > 0)
            {
                utillityOrder[0]--;
                // cabinetContentAmount is recomputed only in Update, so inside this loop it keeps
                // its value from the start. Each Add call still applies the cabinet's own capacity
                // check, since force is false.
                if (cabinetContentAmount < cabinets.Count * Cabinet.Capacity)
                {
                    AddGlass(false);
                }
            }
            if (index == 1 && utillityOrder[1] > 0)
            {
                utillityOrder[1]--;
                if (cabinetContentAmount < cabinets.Count * Cabinet.Capacity)
                {
                    AddPlate(false);
                }
            }
            if (index == 2 && utillityOrder[2] > 0)
            {
                utillityOrder[2]--;
                AddPan();
            }
            if (index == 3 && utillityOrder[3] > 0)
            {
                utillityOrder[3]--;
                if (cabinetContentAmount < cabinets.Count * Cabinet.Capacity)
                {
                    AddWineGlass(false);
                }
            }
            loop++;
        }

        ResetUtillityOrder();

        MoneyManager.Instance.SpendMoneyNoCheck(position, price, MoneyType.Crocery);
    }

    public void ResetIngredientOrder()
    {
        ingredientOrder.Clear();
        // The price is cleared together with the amounts so that both stay in step.
        ingredientPrice = 0;
        for (int i = 0; i < 6; i++)
        {
            ingredientOrder.Add((IngredientType)i, 0);
        }

        resetIngredientOrder?.Invoke();
    }

    public void ResetUtillityOrder()
    {
        for (int i = 0; i < utillityOrder.Length; i++)
        {
            utillityOrder[i] = 0;
        }
        resetUtillityOrder?.Invoke();
    }

    private bool UtillityOrderIsEmpty()
    {
        bool empty = true;
        for (int i = 0; i < utillityOrder.Length; i++)
        {
            if (utillityOrder[i] > 0)
            {
                empty = false;
            }
        }
        return empty;
    }

    /// <summary>
    /// Adding to an empty order starts the utility delivery timer; further additions do not restart
    /// it.
    /// </summary>
    public void AddUtillity(int utillityType)
    {
        bool empty = true;
        for (int i = 0; i < utillityOrder.Length; i++)
        {
            if (utillityOrder[i] > 0)
            {
                empty = false;
            }
        }
        if (empty)
        {
            StartUtillityDeliveryTimer();
        }

        utillityType = Mathf.Clamp(utillityType, 0, 4);
        utillityOrder[utillityType] ++;
    }
    public void RemoveUtillity(int utillityType)
    {
        // A slot already at zero is left alone, so counts never go below zero.
        if (utillityOrder[utillityType] == 0)
        {
            return;
        }

        utillityType = Mathf.Clamp(utillityType, 0, 4);
        utillityOrder[utillityType]--;

    }

    /// <summary>
    /// Turns counts into shares of their total. For example, {Steak 2, Chicken 1} becomes {0.67,
    /// 0.33}. An all-zero input gives all zeros instead of dividing by zero.
    /// </summary>
    private Dictionary<IngredientType, float> UpdateRatio(Dictionary<IngredientType, int> inventory)
    {
        Dictionary<IngredientType, float> ratio = new Dictionary<IngredientType, float>();

        float total = 0;

        foreach (var kv in inventory)
        {
            ratio.Add(kv.Key, 0);
            total += inventory[kv.Key];
        }

        foreach (var kv in inventory)
        {
            if (total != 0)
            {
                ratio[kv.Key] = inventory[kv.Key] / total;
            }
            else ratio[kv.Key] = 0;
        }
        return ratio;
    }

    /// <summary>
    /// Returns the non-ignored type with the largest target minus current share. It starts from
    /// float.MinValue, so any eligible type wins over the Flour default.
    /// </summary>
    private IngredientType MostUrgentIngredient(Dictionary<IngredientType, float> currentRatio, Dictionary<IngredientType, float> targetRatio, List<IngredientType> ignore)
    {
        float diff = float.MinValue;
        IngredientType highestDiff = IngredientType.Flour;

        if (currentRatio.Count != targetRatio.Count)
        {
            Debug.LogError("Current ratio must have the same keys as target ratio");
        }
        foreach (var kv in currentRatio)
        {
            if (!ignore.Contains(kv.Key))
            {
                float currentDiff = targetRatio[kv.Key] - currentRatio[kv.Key];

                if (currentDiff > diff)
                {
                    highestDiff = kv.Key;
                    diff = currentDiff;
                }
            }
        }

        return highestDiff;
    }

    public void ChangeIngredients(IngredientType type, int delta)
    {
        ingredientOrder[type] += delta;
        // delta may be negative; the price moves by the ingredient's cost times delta. For
        // example, cost 4 and delta -2 subtracts 8.
        ingredientPrice += ingredientPrefabs[(int)type].GetComponent<Ingredient>().cost * delta;
    }

    /// <summary>
    /// Load reads these values back in exactly this order: repeat, six inventory counts, price, six
    /// order amounts, timer, then shelves and fridges.
    /// </summary>
    public void Save(GameDataWriter writer)
    {
        writer.Write(repeat);
        for (int i = 0; i < 6; i++)
        {
            writer.Write(ingredientInventory[(IngredientType)i]);
        }
        
        writer.Write(ingredientPrice);

        for (int i = 0; i < 6; i++)
        {
            writer.Write(ingredientOrder[(IngredientType)i]);
        }

        writer.Write(ingredientDeliveryTimer);

        writer.Write(shelfs.Count);
        for (int i = 0; i < shelfs.Count; i++)
        {
            shelfs[i].Save(writer);
        }

        writer.Write(KitchenManager.Instance.fridges.Count);
        for (int i = 0; i < KitchenManager.Instance.fridges.Count; i++)
        {
            KitchenManager.Instance.fridges[i].Save(writer);
        }
    }

    /// <summary>
    /// Rebuilds stock by treating the saved inventory as an order and delivering it through
    /// AddIngredients, which recreates the items on shelves and in fridges.
    /// </summary>
    public void Load(GameDataReader reader)
    {
        loaded = true;
        repeat = reader.ReadBool();

        Dictionary<IngredientType, int> firstOrder = new Dictionary<IngredientType, int>();

        for (int i = 0; i < 6; i++)
        {
            firstOrder.Add((IngredientType)i, reader.ReadInt());
        }
        ingredientOrder = firstOrder;
        // The position is only passed on to the spend call in AddIngredients.
        AddIngredients(Vector3.up * -1000);
        // Clears the temporary order before the saved pending order is read.
        ResetIngredientOrder();

        ingredientPrice = reader.ReadInt();

        bool foundOrder = false;

        for (int i = 0; i < 6; i++)
        {
            int order = reader.ReadInt(); ;
            ingredientOrder[(IngredientType)i] = order;
            if (order > 0)
            {
                foundOrder = true;
            }
        }

        if (foundOrder)
        {
            // Starting the timer resets it to zero; the saved value read next overrides that, so
            // this order of steps matters.
            StartIngredientDeliveryTimer();
        }

        ingredientDeliveryTimer = reader.ReadFloat();

        // Shelf and fridge data is read only for data versions above 6.
        if (reader.version > 6)
        {
            int shelfCount = reader.ReadInt();
            for (int i = 0; i < shelfCount; i++)
            {
                shelfs[i].Load(reader);
            }

            int fridgeCount = reader.ReadInt();
            for (int i = 0; i < fridgeCount; i++)
            {
                KitchenManager.Instance.fridges[i].Load(reader);
            }
        }
    }
}
