using RennoTo;
using UnityEngine;

/// <summary>
/// Holds plates, glasses and wine glasses up to Capacity in total. The counts are recounted from
/// child objects whenever children change.
/// </summary>
public class Cabinet : MonoBehaviour, IContextMenuObject, ISaveable
{
    private CabinetContextMenuData data;

    //Get the number of plates and glasses currently in the cabinet
    //Write the capacity
    public int numPlates { get; private set; }
    public int numGlasses { get; private set; }
    public int numWineGlasses { get; private set; }
    /// <summary>
    /// The limit covers all three dish kinds together; pans do not count toward it.
    /// </summary>
    public const int Capacity = 7;

    //Prefab for spawning pans.
    public GameObject pan;

    //On start load the context menu and setup the general extra orders.
	private void Start()
	{
        data = new CabinetContextMenuData(transform);
        data.cabinet = this;

        GetComponent<Interactable>().SubmitOrder(new PutDishesInCabinet(this), false);
        GetComponent<Interactable>().SubmitOrder(new PutPlateOrGlassBackInCabinet(this), false);
    }
    //Buy a plate and spend the neccecary amount of money.
    public bool BuyPlate()
    {
        if (MoneyManager.Instance.money < 15)
        {
            PlacementHints.Instance.SetText("买不起");
        }

        // Short-circuit order matters: money is checked first, then the dish is added, and money
        // is spent only if the add succeeded.
        return MoneyManager.Instance.money >= 15 && AddPlate(false) && MoneyManager.Instance.SpendMoney(transform.position, 15, MoneyType.Other);
    }

    public bool BuyGlass()
	{
        if (MoneyManager.Instance.money < 15)
        {
            PlacementHints.Instance.SetText("You can't afford that");
        }

        return MoneyManager.Instance.money >= 15 && AddGlass(false) && MoneyManager.Instance.SpendMoney(transform.position, 15, MoneyType.Other);
    }
    //Add plate to the cabinet and incease the number of plates.
    public bool AddPlate(bool force)
    {
        // With force set, the dish is added even when the cabinet is full, so loading can restore
        // more than Capacity.
        if(numPlates + numGlasses + numWineGlasses < Capacity | force)
        {
            // The counters are not touched here; they update in OnTransformChildrenChanged once
            // the new child is parented.
            Plate.CreatePlate(PlateState.Empty, transform);
            return true;
        }

        return false;
    }
    //Add glass to the cabinet and increase the number of glasses.
    public bool AddGlass(bool force)
	{
        if (numPlates + numGlasses + numWineGlasses < Capacity | force)
        {
            var newGlass = GameObject.Instantiate(ObjectSpawner.Instance.GetBeerPrefab(), transform.position, Quaternion.identity);
            newGlass.transform.parent = transform;

            // Registered so StorageManager counts it in glassAmount.
            StorageManager.Instance.glasses.Add(newGlass);
            return true;
        }

        return false;
    }
    //Add a wine glass to the cabinet and increase the number of wine glasses. 
    public bool AddWineGlass(bool force)
    {
        if (numPlates + numGlasses + numWineGlasses < Capacity | force)
        {
            var newWineGlass = GameObject.Instantiate(ObjectSpawner.Instance.GetWineGlassPrefab(), transform.position, Quaternion.identity);
            newWineGlass.transform.parent = transform;

            StorageManager.Instance.wineGlasses.Add(newWineGlass);
            return true;
        }

        return false;
    }
    //Spawn a pan on to the cabinet.
    public void AddPan()
    {
        var newPan = GameObject.Instantiate(pan, transform.position, Quaternion.identity);
        newPan.transform.parent = transform;
    }
    //Get context menu data.
    public ContextMenuData GetContextMenuData()
    {
        return data;
    }

    /// <summary>
    /// Unity calls this when children are added or removed, keeping the counts in line with the
    /// objects actually present.
    /// </summary>
    private void OnTransformChildrenChanged()
    {
        numGlasses = 0;
        numPlates = 0;
        numWineGlasses = 0;

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.GetComponent<Plate>())
            {
                numPlates += 1;
            }
            Glass glass = transform.GetChild(i).gameObject.GetComponent<Glass>();
            if (glass != null)
            {
                if (glass.glasstype == glasstypes.beerglass)
                {
                    numGlasses += 1;
                }
                else
                {
                    // Any Glass that is not a beerglass counts as a wine glass.
                    numWineGlasses += 1;
                }
            }
        }
    }

    public void Save(GameDataWriter writer)
    {
        // Only counts are saved; Load spawns new objects with force, bypassing Capacity.
        writer.Write(numPlates);
        writer.Write(numGlasses);
        writer.Write(numWineGlasses);
    }

    public void Load(GameDataReader reader)
    {
        int numP = reader.ReadInt();
        for (int i = 0; i < numP; i++)
        {
            AddPlate(true);
        }
        int numG = reader.ReadInt();
        for (int i = 0; i < numG; i++)
        {
            AddGlass(true);
        }

        int numWG = reader.ReadInt();
        for (int i = 0; i < numWG; i++)
        {
            AddWineGlass(true);
        }
    }
}
