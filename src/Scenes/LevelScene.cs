using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene 2, the level: the camera rig, the ground, the "Grid" object with its placers, every manager
/// with its inspector references, the tutorial (LevelSceneTutorial.cs) and the UI (LevelSceneUI.cs,
/// LevelSceneWindows.cs). Each root object is built inactive and activated at the end in the order
/// of `roots`: Awake and Start follow that order, and HappinessManager must start before
/// GuestManager, whose Start calls HappinessManager.Init.
/// </summary>
public static partial class LevelScene
{
    static GameAssets assets;
    static List<GameObject> roots;

    // The managers, kept for the UI part to wire its buttons and to be handed its texts.
    static Menu menu;
    static Restaurant restaurant;
    static Clock clock;
    static StorageManager storage;
    static MoneyManager money;
    static HappinessManager happiness;
    static GuestManager guestManager;
    static GuestSpawner guestSpawner;
    static WaiterManager waiters;
    static ScenarioManager scenarios;
    static TimeScaleManager timeScale;
    static CameraControlls cameraControlls;
    static Grid grid;
    static ObjectManager objectManager;
    static ObjectPlacer placer;
    static WallPlacer wallPlacer;
    static ObjectSelector selector;
    static FloorPainter floorPainter;
    static WallPainter wallPainter;
    static OverLay overLay;
    static RecordOptions recordOptions;
    static ContextMenuManager contextMenus;
    static Transform exit;
    static GameObject floor;

    public static void Build()
    {
        assets = GameAssets.Get();
        roots = new List<GameObject>();

        BuildCamera();
        BuildWorld();
        BuildManagers();
        BuildGrid();
        BuildUI();
        BuildTutorial();
        BuildAmbient();

        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    static void BuildCamera()
    {
        GameObject rig = Root("CameraRig");
        rig.transform.position = new Vector3(0, 18, -18);
        rig.transform.rotation = Quaternion.Euler(45, 0, 0);
        cameraControlls = rig.AddComponent<CameraControlls>();

        // MouseInput and BillboardUI take the camera as the rig's (first) child.
        GameObject camera = Child(rig.transform, "Main Camera");
        camera.tag = "MainCamera";
        cameraControlls.cam = camera.AddComponent<Camera>();
        camera.AddComponent<OutlineManager>();
        camera.AddComponent<DayNightCycle>().dayNight = NewMaterial();
    }

    /// <summary>
    /// The ground the mouse ray hits (MouseInput.mask, ScenarioManager.floor), the level's exit, and
    /// the world-space helpers of the Grid object: cell selector, grid shader plane, wall drag
    /// cursor and its lines, the stat overlay plate, the sell price and the staff name plate.
    /// </summary>
    static void BuildWorld()
    {
        floor = Root("Floor");
        BoxCollider ground = floor.AddComponent<BoxCollider>();
        ground.size = new Vector3(30, 0.1f, 30);
        ground.center = new Vector3(0, -0.05f, 0);
        GameAssets.Rend<MeshRenderer>(floor);

        exit = Root("Exit").transform;
        exit.position = new Vector3(0, 0, -14.5f);

        GameObject overlay = Root("Overlay");
        overLay = overlay.AddComponent<OverLay>();
        overLay.plate = GameAssets.Rend<MeshRenderer>(overlay);
        overLay.SelectedColor = new Color(1, 0.8f, 0.3f, 1);
    }

    static void BuildManagers()
    {
        GameObject menuObject = Root("Menu");
        menu = menuObject.AddComponent<Menu>();
        menu.choiceHappinessMax = 15;

        Root("SeatManager").AddComponent<SeatManager>();
        Root("PersistentStorage").AddComponent<PersistentStorage>();

        GameObject restaurantObject = Root("Restaurant");
        restaurant = restaurantObject.AddComponent<Restaurant>();
        clock = restaurantObject.AddComponent<Clock>();
        restaurant.exit = exit;
        restaurant.staffCost = 100;
        restaurant.music = assets.music;
        restaurant.ambience = assets.ambience;
        clock.months = new[] { "一月", "二月", "三月", "四月", "五月", "六月", "七月", "八月", "九月", "十月", "十一月", "十二月" };
        clock.monthLenghths = new[] { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
        clock.timePerDay = 10;

        Root("OrderManager").AddComponent<OrderManager>();
        Root("FoodOrderManager").AddComponent<FoodOrderManager>().dishItems = assets.dishItems;
        Root("KitchenManager").AddComponent<KitchenManager>();

        storage = Root("StorageManager").AddComponent<StorageManager>();
        storage.ingredientPrefabs = assets.ingredientPrefabs;
        storage.DeliveryTimeSeconds = 30;
        storage.DeliveryTimeUtillitySeconds = 30;

        HygeneManager hygene = Root("HygeneManager").AddComponent<HygeneManager>();
        hygene.dirtPrefab = assets.dirtPrefab;
        hygene.poopPrefab = assets.poopPrefab;
        hygene.dirtScoreRequired = 10;
        hygene.dirtWeight = 0.1f;

        money = Root("MoneyManager").AddComponent<MoneyManager>();
        money.money = 1000;
        money.moneyParticle = assets.moneyParticle;
        money.cash = assets.cash;
        money.red = Color.red;

        happiness = Root("HappinessManager").AddComponent<HappinessManager>();
        happiness.MenuVariety = Linear();
        happiness.Price = Linear();
        happiness.Decor = Linear();
        happiness.Sound = Linear();
        happiness.Hygene = Linear();
        happiness.WaitingTime = Linear();
        happiness.Bladder = Linear();

        // GuestManager requires GuestSpawner on its object; the spawner's position is where guests
        // appear (the scenario map moves it).
        GameObject guests = Root("GuestManager");
        guests.transform.position = new Vector3(0, 0, -14.5f);
        guestSpawner = guests.AddComponent<GuestSpawner>();
        guestManager = guests.AddComponent<GuestManager>();
        guestManager.guestSampleCount = 10;
        guestSpawner.guestPrefab = assets.guestPrefab;
        guestSpawner.mafiaGuyPrefab = assets.mafiaGuyPrefab;
        guestSpawner.spawnMafia = true;
        // Target guests by happiness (+ price happiness): 1 at 0, 12 at 1.
        guestSpawner.targetGuestMapping = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 12));

        waiters = Root("WaiterManager").AddComponent<WaiterManager>();
        waiters.buyWaiterPrefab = assets.buyWaiterPrefab;
        waiters.buyWaiterItem = assets.waiterItem;

        Root("InputManager").AddComponent<InputManager>();
        Root("MouseInput").AddComponent<MouseInput>().mask = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Floor2"));
        timeScale = Root("TimeScaleManager").AddComponent<TimeScaleManager>();

        ObjectSpawner spawner = Root("ObjectSpawner").AddComponent<ObjectSpawner>();
        spawner.particlePrefab = assets.particlePrefab;
        spawner.textParticlePrefab = assets.textParticlePrefab;
        spawner.happyParticle = assets.happyParticle;
        spawner.sadParticale = assets.sadParticale;
        spawner.platePrefab = assets.platePrefab;
        spawner.beer = assets.beer;
        spawner.XpBubble = assets.XpBubble;
        spawner.LockUI = assets.LockUI;
        spawner.CleanDishes = assets.CleanDishes;
        spawner.floorPoop = assets.floorPoop;
        spawner.WineGlass = assets.WineGlass;
        spawner.NoPath = assets.NoPath;

        Root("CarrieableItemSerializer").AddComponent<CarrieableItemSerializer>().carriebleItems = assets.carriebleItems;
        contextMenus = Root("ContextMenuManager").AddComponent<ContextMenuManager>();
        contextMenus.cam = cameraControlls.cam;
        // Thoughts from best to worst.
        ToughtManager toughts = Root("ToughtManager").AddComponent<ToughtManager>();
        toughts.foodToughts = new[] { "The food is delicious!", "The food is fine.", "The food is awful." };
        toughts.decorToughts = new[] { "What a beautiful place!", "Nice place.", "This place is ugly." };
        toughts.timeToughts = new[] { "That was quick!", "I am waiting a while.", "I have been waiting forever!" };
        toughts.hygeneToughts = new[] { "It is very clean here.", "It is clean enough.", "It is filthy in here!" };
        toughts.soundToughts = new[] { "Lovely music.", "It is a bit noisy.", "It is far too loud here!" };

        CursorController cursor = Root("CursorController").AddComponent<CursorController>();
        cursor.cursor = new Texture2D(1, 1);
        cursor.removalCursor = new Texture2D(1, 1);

        // RecordOptions listens for F11 every frame, so it sits on an object that is never hidden;
        // its panel is a window of the UI.
        recordOptions = Root("RecordOptions").AddComponent<RecordOptions>();
        recordOptions.startingSeagul = assets.startingSeagul;
        recordOptions.progression = Root("Progression").AddComponent<Progression>();
        recordOptions.progression.levels = assets.levels;

        GameObject painters = Root("Painters");
        floorPainter = painters.AddComponent<FloorPainter>();
        floorPainter.floorPaints = assets.floorPaints;
        wallPainter = painters.AddComponent<WallPainter>();
        wallPainter.brickInside = assets.brickInside;
        wallPainter.brickOutside = assets.brickOutside;
        wallPainter.brickMixed = assets.brickMixed;
        wallPainter.insideMask = assets.insideMask;
        wallPainter.outsideMask = assets.outsideMask;
        wallPainter.textureCreator = NewMaterial();
        wallPainter.floorPaints = assets.wallPaints;
        wallPainter.textures = assets.wallTextures;
        wallPainter.Inside = new Color(0.9f, 0.85f, 0.8f, 1);
        wallPainter.Outside = new Color(0.7f, 0.4f, 0.3f, 1);

        scenarios = Root("ScenarioManager").AddComponent<ScenarioManager>();
        scenarios.allScenarios = assets.scenarios;
        scenarios.sandboxScenario = assets.sandboxScenario;
        scenarios.timeScaleManager = timeScale;
        scenarios.startingAreaMask = 1 << GameAssets.StartingAreaLayer;
        scenarios.buyableLandMask = 1 << GameAssets.BuyableLandLayer;
        scenarios.mapMask = 1 << GameAssets.MapLayer;
        scenarios.guestSpawner = guestSpawner;
        scenarios.exit = exit;
        scenarios.storageManager = storage;
        scenarios.floor = floor;
        scenarios.victory = assets.victory;
    }

    /// <summary>
    /// The "Grid" object: Grid, ObjectManager, ObjectPlacer, WallPlacer, RoofBuilder,
    /// ObjectPlacementUI, Pathfinding and ObjectSelector read each other with GetComponent.
    /// A 30 x 30 grid of 1-unit cells centred on the origin, floors 3 units apart.
    /// </summary>
    static void BuildGrid()
    {
        GameObject gridObject = Root("Grid");
        grid = gridObject.AddComponent<Grid>();
        objectManager = gridObject.AddComponent<ObjectManager>();
        placer = gridObject.AddComponent<ObjectPlacer>();
        wallPlacer = gridObject.AddComponent<WallPlacer>();
        RoofBuilder roof = gridObject.AddComponent<RoofBuilder>();
        ObjectPlacementUI placementUI = gridObject.AddComponent<ObjectPlacementUI>();
        gridObject.AddComponent<Pathfinding>();
        selector = gridObject.AddComponent<ObjectSelector>();

        grid.gridWorldSize = new Vector2(30, 30);
        grid.cellSize = 1;
        grid.heightInterval = 3;
        // Cells under map obstacles start occupied; colliders tagged "inRestaurant" count as inside.
        grid.obstacleMask = 1 << GameAssets.MapLayer;
        grid.insideBlockPrefab = assets.insideBlockPrefab;
        grid.painter = floorPainter;
        grid.fence = assets.fence;
        grid.roofPrefab = assets.roofPrefab;
        grid.selector = Root("Selector");
        grid.gridGraphic = GameAssets.Rend<MeshRenderer>(Root("GridGraphic"));

        objectManager.items = assets.items;

        placer.pathItem = assets.pathItem;
        placer.treeItem = assets.treeItem;
        placer.flowerItem = assets.flowerItem;
        placer.narsisItem = assets.narsisItem;
        placer.grassPatchItem = assets.grassPatchItem;
        placer.placementSound = assets.placementSound;

        wallPlacer.PlaceWall = assets.PlaceWall;
        wallPlacer.PlaceWindow = assets.PlaceWindow;
        wallPlacer.end = Root("WallCursor").transform;
        wallPlacer.lines = GameAssets.Rend<MeshRenderer>(Root("WallLines"));
        wallPlacer.wallPrefab = assets.wallPrefab;
        wallPlacer.door = assets.door;
        wallPlacer.window = assets.window;
        wallPlacer.ghostWall = assets.ghostWall;
        wallPlacer.ghostMaterial = NewMaterial();
        wallPlacer.wallPrice = 10;
        wallPlacer.correctionPillar = assets.correctionPillar;
        wallPlacer.wallNormal = assets.wallNormal;
        wallPlacer.wallBrick = assets.wallBrick;
        wallPlacer.wallPaper = assets.wallPaper;
        wallPlacer.painter = wallPainter;
        wallPlacer.doorPrefabs = assets.doorPrefabs;
        wallPlacer.windowPrefabs = assets.windowPrefabs;
        wallPlacer.staffDoor = assets.staffDoor;

        roof.roofPrefab = assets.roofPrefab;

        placementUI.footStepPrefab = assets.footStepPrefab;
        placementUI.cellPrefab = assets.cellPrefab;
        placementUI.warningPrefab = assets.warningPrefab;
        placementUI.cuttingBoard = assets.cuttingBoard;
        placementUI.toilet = assets.toilet;
        placementUI.stairs = assets.stairs;

        scenarios.objectPlacer = placer;
    }

    // ---- helpers ----

    /// <summary>A scene root object, built inactive and activated at the end of Build.</summary>
    static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    /// <summary>A plain child object (parented before any component is added).</summary>
    static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    static Material NewMaterial()
    {
        return new Material(Shader.Find("Standard"));
    }

    static AnimationCurve Linear()
    {
        return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    }
}
