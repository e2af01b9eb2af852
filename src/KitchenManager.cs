/*
 * Central registry of the kitchen's equipment, storage places and traps, plus queries over open
 * GetPlate orders. Each frame, Update feeds the count and processing time of fryers, mixers, ovens
 * and stoves into per-equipment stats and posts a warning when a kind cannot keep up. The GetPlate
 * overloads walk OrderManager's GetPlate orders by index until it returns null. Save and Load
 * visit baskets, mixers, furnaces, dishwashers and storage cabinets in one fixed order, so the
 * lists must hold the same objects in the same order on both sides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum KitchenEquipment
{
    mixers, ovens, stoves, fryers
}

public class KitchenManager : Singleton<KitchenManager>, ISaveable
{
    public List<DoughMixer> mixer = new List<DoughMixer>();
    public List<Furnace> furnaces = new List<Furnace>();
    public List<Basket> baskets = new List<Basket>();
    public List<DishWasher> dishWashers = new List<DishWasher>();
    public List<PlateHolder> plateHolders = new List<PlateHolder>();
    public List<Counter> counters = new List<Counter>();
    public List<Fridge> fridges = new List<Fridge>();
    public List<Transform> ratTraps = new List<Transform>();
    public GameObject[] ingredients;
    public Text nextDelivery;
    public Transform beerTap;
    public int availablePans;

    /// <summary>
    /// Keyed by equipment kind. UpdateEquipmentMessage indexes it directly, so every kind it is
    /// called with needs an entry.
    /// </summary>
    public Dictionary<KitchenEquipment, KitchenEquipmentStats> EquipmentProductionSpeed = new Dictionary<KitchenEquipment, KitchenEquipmentStats>();

    protected override void Awake()
    {
        base.Awake();

        // Adding all four KitchenEquipment values here is what lets the unguarded lookups in
        // UpdateEquipmentMessage succeed. Adding a kind twice would throw.
        EquipmentProductionSpeed.Add(KitchenEquipment.fryers, new KitchenEquipmentStats());
        EquipmentProductionSpeed.Add(KitchenEquipment.mixers, new KitchenEquipmentStats());
        EquipmentProductionSpeed.Add(KitchenEquipment.ovens, new KitchenEquipmentStats());
        EquipmentProductionSpeed.Add(KitchenEquipment.stoves, new KitchenEquipmentStats());
    }

    private void Update()
    {
        // The first piece of each kind supplies the processing time, with 10 s used when its list
        // is empty. For example, two baskets with a fryingTime of 8 give a count of 2 and a time
        // of 8.
        UpdateEquipmentMessage(KitchenEquipment.fryers, baskets.Count, baskets.Count > 0 ? baskets[0].fryingTime : 10f, typeof(StartFryer));
        UpdateEquipmentMessage(KitchenEquipment.mixers, mixer.Count, mixer.Count > 0 ? mixer[0].mixingTime : 10f, typeof(UseMixer));
        UpdateEquipmentMessage(KitchenEquipment.ovens, furnaces.Count, furnaces.Count > 0 ? furnaces[0].cookTime : 10f, typeof(PutPizzaInOven));
        // Stoves are counted by available pans with a fixed 6 s time.
        UpdateEquipmentMessage(KitchenEquipment.stoves, availablePans, 6f, typeof(StartSoup));
    }

    /// <summary>
    /// Warns when the queue waits over 10 s and no order of the checking type is open, meaning
    /// the demand is not being met. This runs every frame.
    /// </summary>
    public void UpdateEquipmentMessage(KitchenEquipment equipmentType, int count, float processingTime, Type checkOrder)
    {
        // Both stats are overwritten on every call, so they hold the current frame's count and
        // time.
        EquipmentProductionSpeed[equipmentType].equipmentAmount = count;
        EquipmentProductionSpeed[equipmentType].processTime = processingTime;

        // The warning needs a total over 10 and no open order of the checking type. While both
        // hold, it is shown again every frame.
        if (EquipmentProductionSpeed[equipmentType].GetTotalCookingTime() > 10f && !Singleton<OrderManager>.Instance.OrderIsAvailable(checkOrder))
        {
            // Not enough equipment
            Singleton<RennoTo.MessageBox>.Instance.ShowMessage("不足" + equipmentType.ToString() + " 满足需求", MessageType.Warning);
        }
    }

    /// <summary>
    /// Counts the furnaces that currently hold food.
    /// </summary>
    public int PizzasInOven()
    {
        int i = 0;
        for(int o = 0; o < furnaces.Count; o++)
        {
            if (furnaces[o].foodInOven)
                i++;
        }
        return i;
    }

    /// <summary>
    /// Returns true as soon as one furnace has no food in it, and false for an empty furnace list.
    /// </summary>
    public bool OvenAvailable()
    {
        for (int o = 0; o < furnaces.Count; o++)
        {
            if (!furnaces[o].foodInOven)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the index-th open GetPlate order in the given state, counting from zero, or null
    /// when there are fewer matches. For example, with orders Empty, Dirty, Empty and index 1, the
    /// first Empty raises totalCount to 1, Dirty is skipped, and the second Empty matches and is
    /// returned.
    /// </summary>
    public Order GetPlate(PlateState state, int index)
    {
        int orderIndex = 0;
        int totalCount = 0;
        Order result = Singleton<OrderManager>.Instance.RequestOrder(typeof(GetPlate), orderIndex);
        while (result != null)
        {
            // orderIndex advances for every order, matching or not, so each order is fetched once.
            orderIndex++;
            if ((result.GetActivity() as GetPlate).state == state)
            {
                if (totalCount == index)
                    return result;

                totalCount++;
            }

            result = Singleton<OrderManager>.Instance.RequestOrder(typeof(GetPlate), orderIndex);
        }

        return null;
    }

    /// <summary>
    /// Returns the first GetPlate order that has a holder, matches the state, has a holder whose
    /// runtime type equals source exactly (a subclass does not match), and passes this staff
    /// member's test.
    /// </summary>
    public Order GetPlate(PlateState state, Type source, StaffMember staffMember)
    {
        int orderIndex = 0;
        int totalCount = 0;
        Order result = Singleton<OrderManager>.Instance.RequestOrder(typeof(GetPlate), orderIndex);
        while (result != null)
        {
            orderIndex++;
            GetPlate getPlate = result.GetActivity() as GetPlate;
            if (getPlate.holder != null && getPlate.state == state && getPlate.holder.GetType() == source)
            {
                if (result.testActivity.Test(staffMember))
                    return result;

                totalCount++;
            }

            result = Singleton<OrderManager>.Instance.RequestOrder(typeof(GetPlate), orderIndex);
        }

        return null;
    }

    /// <summary>
    /// Returns the first GetPlate order in the given state that the staff member's test accepts, or
    /// null.
    /// </summary>
    public Order GetPlate(PlateState state, StaffMember staffMember)
    {
        int orderIndex = 0;
        Order result = Singleton<OrderManager>.Instance.RequestOrder(typeof(GetPlate), orderIndex);
        while (result != null)
        {
            orderIndex++;
            if ((result.GetActivity() as GetPlate).state == state && result.testActivity.Test(staffMember, true))
            {
                return result;
            }

            result = Singleton<OrderManager>.Instance.RequestOrder(typeof(GetPlate), orderIndex);
        }

        return null;
    }

    /// <summary>
    /// Counts the counters whose plate state is Empty.
    /// </summary>
    public int CountersAvailable()
    {
        int nr = 0;

        for (int i = 0; i < counters.Count; i++)
        {
            if (counters[i].GetPlateState() == PlateState.Empty)
            {
                nr++;
            }
        }

        return nr;
    }

    /// <summary>
    /// This write order is the read order in Load. Adding equipment between saving and loading
    /// shifts every later read.
    /// </summary>
    public void Save(GameDataWriter writer)
    {
        for(int i = 0; i < baskets.Count; i++)
        {
            baskets[i].Save(writer);
        }

        for (int i = 0; i < mixer.Count; i++)
        {
            mixer[i].Save(writer);
        }

        for (int i = 0; i < furnaces.Count; i++)
        {
            furnaces[i].Save(writer);
        }

        for(int i = 0; i < dishWashers.Count; i++)
        {
            dishWashers[i].Save(writer);
        }

        for (int i = 0; i < StorageManager.Instance.cabinets.Count; i++)
        {
            StorageManager.Instance.cabinets[i].Save(writer);
        }
    }

    public void Load(GameDataReader reader)
    {
        for (int i = 0; i < baskets.Count; i++)
        {
            baskets[i].Load(reader);
        }

        for (int i = 0; i < mixer.Count; i++)
        {
            mixer[i].Load(reader);
        }

        for (int i = 0; i < furnaces.Count; i++)
        {
            furnaces[i].Load(reader);
        }

        for (int i = 0; i < dishWashers.Count; i++)
        {
            dishWashers[i].Load(reader);
        }

        for (int i = 0; i < StorageManager.Instance.cabinets.Count; i++)
        {
            StorageManager.Instance.cabinets[i].Load(reader);
        }
    }
}
