// GameAssets: guest, waiter, mafia guy, delivery truck and courier, road cars.
using UnityEngine;
using UnityEngine.UI;

public partial class GameAssets
{
    void BuildCharacters()
    {
        GameObject poopPiece = Prefab("PoopPiece", typeof(PoepKlont));

        // Guest: a random one of two child models (each dressed by its Clothing and with an Anus),
        // overhead icons for GuestUI and a fork that shows while eating.
        guestPrefab = Prefab("Guest", typeof(Guest), typeof(PlateCarrier), typeof(Interactable), typeof(Toughts), typeof(GuestUI), typeof(GenderSelector));
        Box(guestPrefab, 0.5f, 1.8f, 0.5f);
        Guest guest = guestPrefab.GetComponent<Guest>();
        guest.state = new GuestState { Patience = 100, BladderSize = 100 };
        guest.stats.Decor.happinessStatType = HappinessStatTypes.Decor;
        guest.stats.Hygene.happinessStatType = HappinessStatTypes.Hygene;
        guest.stats.Sound.happinessStatType = HappinessStatTypes.Sound;
        guest.stats.WaitingHappyness.happinessStatType = HappinessStatTypes.WaitingTime;
        guest.stats.Bladder.happinessStatType = HappinessStatTypes.Bladder;
        guest.stats.MenuChoice.happinessStatType = HappinessStatTypes.MenuVariety;
        Walker(guestPrefab, 2f, false);
        guestPrefab.GetComponent<PlateCarrier>().platePivot = Child(guestPrefab, "PlatePivot", new Vector3(0, 1, 0.4f)).transform;

        GenderSelector selector = guestPrefab.GetComponent<GenderSelector>();
        selector.menObject = Child(guestPrefab, "Men");
        selector.womanObject = Child(guestPrefab, "Woman");
        foreach (GameObject model in new[] { selector.menObject, selector.womanObject })
        {
            Body(model, false);
            Anus anus = Child(model, "Anus", new Vector3(0, 0.5f, -0.1f), typeof(Anus)).GetComponent<Anus>();
            anus.poopPrefabs = poopPiece;
            model.GetComponent<Clothing>().anus = anus;
        }

        GuestUI ui = guestPrefab.GetComponent<GuestUI>();
        GameObject canvas = Child(guestPrefab, "GuestUICanvas", new Vector3(0, 2, 0));
        ui.guestUICanvas = canvas.transform;
        ui.DishWaitingObject = Child(canvas, "DishWaiting");
        ui.DishImage = Child(ui.DishWaitingObject, "DishImage", typeof(RawImage)).GetComponent<RawImage>();
        ui.Sandclock = Child(ui.DishWaitingObject, "Sandclock");
        ui.timer = Child(ui.Sandclock, "Timer", typeof(Image)).GetComponent<Image>();
        ui.HappinessImage = Child(canvas, "Happiness", typeof(Image)).GetComponent<Image>();
        ui.toiletWaiting = Child(canvas, "ToiletWaiting", new Vector3(0, 1.5f, 0));
        ui.waitForSeat = Child(canvas, "WaitForSeat");
        ui.cannotFindPathIcon = Child(canvas, "CannotFindPath");
        ui.allIcons = new GameObject[] { ui.HappinessImage.gameObject, ui.DishWaitingObject, ui.toiletWaiting, ui.cannotFindPathIcon };
        ui.happinessSprites = new Sprite[3];
        for (int i = 0; i < 3; i++)
            ui.happinessSprites[i] = Sprite.Create(Tex("Smiley" + i), new Rect(0, 0, 1, 1), Vector2.zero);

        GameObject forkObject = Child(guestPrefab, "Fork", new Vector3(0.2f, 1, 0.3f), typeof(Fork));
        Rend<MeshRenderer>(forkObject);
        Fork fork = forkObject.GetComponent<Fork>();
        fork.guest = guest;
        fork.food = Child(forkObject, "Food");

        // Waiter (staff): carries plates on its pivot, a knife for cutting, a broom and a toilet
        // brush; Clothing dresses it in Start.
        waiterPrefab = Prefab("Waiter", typeof(Waiter), typeof(PlateCarrier));
        Box(waiterPrefab, 0.5f, 1.8f, 0.5f);
        Waiter waiter = waiterPrefab.GetComponent<Waiter>();
        Walker(waiterPrefab, 2.5f, true);
        waiter.speedCompenstationAmount = 0.5f;
        waiter.broom = Child(waiterPrefab, "Broom");
        waiter.toiletBrush = Child(waiterPrefab, "ToiletBrush");
        PlateCarrier carrier = waiterPrefab.GetComponent<PlateCarrier>();
        carrier.platePivot = Child(waiterPrefab, "PlatePivot", new Vector3(0, 1, 0.4f)).transform;
        carrier.knife = Child(waiterPrefab, "Knife");
        Body(waiterPrefab, true);
        buyWaiterPrefab = waiterPrefab;

        // The mafia guy: his itemArray is filled in by BuildItems. Agent comes first, so its Start
        // and Update run before MafiaGuy.Update reads HasReachedDestination on his first frame.
        mafiaGuyPrefab = Prefab("MafiaGuy", typeof(Agent), typeof(MafiaGuy), typeof(Animator));
        Walker(mafiaGuyPrefab, 2f, false);
        Body(mafiaGuyPrefab, false);
        mafiaGuyPrefab.GetComponent<MafiaGuy>().itemParent = Child(mafiaGuyPrefab, "ItemParent", new Vector3(0, 1, 0.4f)).transform;

        deliveryGuyPrefab = Prefab("DeliveryGuy", typeof(DeliveryGuy), typeof(Agent), typeof(Animator));
        Walker(deliveryGuyPrefab, 2.5f, true);
        Body(deliveryGuyPrefab, false);
        deliveryGuyPrefab.GetComponent<DeliveryGuy>().box = Child(deliveryGuyPrefab, "Box", new Vector3(0, 1, 0.4f));

        deliveryTruckPrefab = Prefab("DeliveryTruck", typeof(DeliveryTruck));
        Rend<MeshRenderer>(deliveryTruckPrefab);
        DeliveryTruck truck = deliveryTruckPrefab.GetComponent<DeliveryTruck>();
        truck.spawnPoint = Child(deliveryTruckPrefab, "SpawnPoint").transform;
        truck.DeliveryGuy = deliveryGuyPrefab;

        GameObject car = Prefab("Car");
        Rend<MeshRenderer>(car);
        carPrefabs = new GameObject[] { car };
    }

    /// <summary>
    /// Dirt an agent leaves per cell it steps on: a tenth of the level's dirtScoreRequired (10), so a
    /// cell shows a dirt level after about ten steps.
    /// </summary>
    const float Dirtyness = 1;

    static void Walker(GameObject go, float speed, bool staff)
    {
        Agent agent = go.GetComponent<Agent>();
        agent.speed = speed;
        agent.speedMultiplier = 1;
        agent.dirtyness = Dirtyness;
        agent.staff = staff;
    }

    /// <summary>
    /// A character model for Clothing: an armature with the head bone at one of the paths it looks
    /// for, a skinned body renderer, and the pants object hidden while squatting.
    /// </summary>
    static Clothing Body(GameObject go, bool staff)
    {
        Clothing clothing = go.AddComponent<Clothing>();
        clothing.staff = staff;
        GameObject armature = Child(go, "Armature");
        GameObject bone = armature;
        foreach (string name in new[] { "Hips", "Spine", "Chest", "Neck", "Head" })
            bone = Child(bone, name, new Vector3(0, name == "Hips" ? 1 : 0.2f, 0));
        clothing.armature = armature.transform;
        Rend<SkinnedMeshRenderer>(Child(go, "Body"));
        clothing.pantsObject = Child(go, "Pants");
        clothing.shirtColors = clothing.pantsColors = clothing.hairColors = new Color[0];
        clothing.hair = clothing.headAccesories = new GameObject[0];
        return clothing;
    }
}
