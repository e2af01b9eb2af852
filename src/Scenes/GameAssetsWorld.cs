// GameAssets: paints, wall pieces, placement markers and the scenario assets with their maps.
using UnityEngine;

public partial class GameAssets
{
    static FloorPaint Paint(string name, int price, int decor, params Texture2D[] textures)
    {
        FloorPaint paint = Asset<FloorPaint>(name);
        // Each paint is built with a white colour and keeps its own textures.
        paint.paintName = name;
        paint.price = price;
        paint.decor = decor;
        paint.color = Color.white;
        paint.textures = textures;
        return paint;
    }

    void BuildPaints()
    {
        // Wood floor is first and free; tile and checker floors cost more, add decor and have
        // several textures.
        floorPaints = new FloorPaint[] {
            Paint("WoodFloor", 0, 0, Tex("WoodFloor")),
            Paint("TileFloor", 2, 10, Tex("TileFloorA"), Tex("TileFloorB"), Tex("TileFloorC")),
            Paint("CheckerFloor", 4, 25, Tex("CheckerA"), Tex("CheckerB"), Tex("CheckerC"), Tex("CheckerD")),
        };
        brickInside = Tex("BrickInside");
        brickOutside = Tex("BrickOutside");
        brickMixed = Tex("BrickMixed");
        insideMask = Tex("InsideMask");
        outsideMask = Tex("OutsideMask");
        wallPaints = new FloorPaint[] {
            Paint("Plaster", 5, 5, Tex("Plaster")),
            Paint("Wallpaper", 10, 20, Tex("Wallpaper")),
            // The bricks a wall starts with: WallPainter finds a face's old paint by texture.
            Paint("Brick", 0, 0, (Texture2D)brickOutside, (Texture2D)brickInside, (Texture2D)brickMixed),
        };
        // The plain and wallpaper wall textures are the first textures of those paints, while the
        // brick default is the outside brick.
        wallNormal = wallPaints[0].textures[0];
        wallPaper = wallPaints[1].textures[0];
        wallBrick = brickOutside;
        // wallTextures holds the three brick textures, then plaster, then wallpaper.
        wallTextures = new Texture[] { brickInside, brickOutside, brickMixed, wallNormal, wallPaper };
    }

    void BuildWalls()
    {
        // A wall piece runs along its local x over one cell edge; doors and windows take a wall's
        // place in WallPlacer's wall table, so they carry a renderer and collider too.
        wallPrefab = WallPiece("Wall");
        // The ghost wall shown while placing is the same prefab as the real wall.
        ghostWall = wallPrefab;
        door = WallPiece("Door");
        Door doorScript = door.AddComponent<Door>();
        doorScript.doorTransform = Child(door, "DoorLeaf").transform;
        staffDoor = WallPiece("StaffDoor");
        // The staff door gets the same Door set-up as the guest door; the window gets none.
        staffDoor.AddComponent<Door>().doorTransform = Child(staffDoor, "DoorLeaf").transform;
        window = WallPiece("Window");
        doorPrefabs = new GameObject[] { door, staffDoor };
        windowPrefabs = new GameObject[] { window };

        correctionPillar = Prefab("CorrectionPillar");
        Rend<MeshRenderer>(Child(correctionPillar, "Pillar"));

        // The roof prefab has a "P2" transform and a "Slab" child with a renderer.
        roofPrefab = Prefab("Roof", typeof(RoofGenerator));
        RoofGenerator roof = roofPrefab.GetComponent<RoofGenerator>();
        roof.P2Transform = Child(roofPrefab, "P2").transform;
        GameObject slab = Child(roofPrefab, "Slab");
        Rend<MeshRenderer>(slab);
        roof.roof = slab.transform;

        fence = Prefab("Fence");
        GameObject tile = Prefab("FloorTile");
        Rend<MeshRenderer>(tile);
        insideBlockPrefab = new GameObject[] { tile };

        footStepPrefab = Prefab("FootStep");
        cellPrefab = Prefab("CellIndicator");
        warningPrefab = Prefab("Warning");
    }

    static GameObject WallPiece(string name)
    {
        GameObject go = Prefab(name);
        Rend<MeshRenderer>(go);
        // The box is 1 long along x, 2.5 high and 0.1 thick.
        Box(go, 1, 2.5f, 0.1f);
        return go;
    }

    void BuildSoundsAndTexts()
    {
        ambience = Sound("Ambience");
        music = Sound("Music");
        cash = Sound("Cash");
        placementSound = Sound("Placement");
        PlaceWall = Sound("PlaceWall");
        PlaceWindow = Sound("PlaceWindow");
        victory = Sound("Victory");
        reward = Sound("Reward");
        alert = Sound("Alert");
        Warningalert = Sound("WarningAlert");

        // Each list runs from the best rating to the worst; no closing stop, ReviewPanel joins the
        // parts with its own punctuation.
        ReviewTextContainer texts = Asset<ReviewTextContainer>("ReviewTexts");
        // In every list index 0 is the best rating and index 2 the worst.
        texts.generalTexts = new[] { "Great place", "It was fine", "Never again" };
        texts.decorTexts = new[] { "Lovely interior", "Plain interior", "Ugly interior" };
        texts.hygieneTexts = new[] { "Very clean", "Clean enough", "Dirty" };
        texts.waitingTimeTexts = new[] { "Fast service", "Some waiting", "Waited forever" };
        texts.menuTexts = new[] { "Great menu", "Small menu", "Nothing to choose" };
        texts.bladderTexts = new[] { "Good toilets", "Toilets were busy", "No toilet" };
        reviewTexts = new ReviewTextContainer[] { texts };

        startingSeagul = Prefab("StartingSeagul", typeof(StartingSeagul));
    }

    // ---- scenarios ----

    void BuildScenarios()
    {
        sandboxScenario = Asset<SandboxScenario>("SandboxScenario");
        sandboxScenario.pathItem = pathItem;
        // Paths along rows 24 and 29; the road runs on row 29.
        Scenario(sandboxScenario, new Vector2Int(8, 8), new Vector2Int(0, 24), new Vector2Int(29, 24), new Vector2Int(0, 29), Vector3.right);

        LasVegas lasVegas = Asset<LasVegas>("LasVegas");
        lasVegas.pathItem = pathItem;
        // Las Vegas uses the same layout as the sandbox.
        Scenario(lasVegas, new Vector2Int(8, 8), new Vector2Int(0, 24), new Vector2Int(29, 24), new Vector2Int(0, 29), Vector3.right);

        SaloonScenario saloonScenario = Asset<SaloonScenario>("SaloonScenario");
        saloonScenario.path = pathItem;
        saloonScenario.ignoredItems = new Item[0];
        saloonScenario.wallTexture = Tex("SaloonWall");
        saloonScenario.wallTextureBothSides = Tex("SaloonWallBothSides");
        saloonScenario.brickColor = Color.white;
        saloonScenario.starterBudget = 1500;
        // The path runs down column 19, and the road along it.
        Scenario(saloonScenario, new Vector2Int(5, 8), new Vector2Int(19, 0), new Vector2Int(19, 29), new Vector2Int(19, 0), Vector3.forward);

        // Order of scenarios: sandbox, Las Vegas, saloon.
        scenarios = new ScenarioBase[] { sandboxScenario, lasVegas, saloonScenario };
    }

    static Vector3 CellPosition(Vector2Int cell)
    {
        // Cell centres on a 30 x 30 grid of unit cells centred on the origin: (0, 0) maps to
        // (-14.5, 0, -14.5) and (29, 29) to (14.5, 0, 14.5).
        return new Vector3(cell.x - 14.5f, 0, cell.y - 14.5f);
    }

    /// <summary>
    /// The scenario's starting area (14 x 14 owned cells from `owned`, on StartingAreaLayer, and the
    /// whole grid buyable,
    /// on BuyableLandLayer) and its map: guest spawn and exit points, camera start, and the road
    /// the delivery trucks use, 29 cells long with the drop-off half way.
    /// </summary>
    void Scenario(ScenarioBase scenario, Vector2Int owned, Vector2Int spawn, Vector2Int exit, Vector2Int roadStart, Vector3 roadDirection)
    {
        // Every scenario starts with an empty challenge list.
        scenario.challanges = new System.Collections.Generic.List<Challange>();

        GameObject area = Prefab(scenario.name + "StartingArea");
        // The centre is owned + 7 - 15 per axis, so owned (8, 8) gives (0, 0, 0) and the 14 x 14
        // box spans -7 to 7, which is cells 8 to 21.
        GameObject ownedLand = Child(area, "OwnedLand", new Vector3(owned.x + 7 - 15, 0, owned.y + 7 - 15));
        ownedLand.layer = StartingAreaLayer;
        ownedLand.AddComponent<BoxCollider>().size = new Vector3(14, 1, 14);
        GameObject buyable = Child(area, "BuyableLand");
        buyable.layer = BuyableLandLayer;
        // The 30 x 30 box at the origin covers the whole grid, matching CellPosition's range.
        buyable.AddComponent<BoxCollider>().size = new Vector3(30, 1, 30);
        scenario.startingAreaPrefab = area;

        GameObject mapObject = Prefab(scenario.name + "Map", typeof(ScenarioMap));
        ScenarioMap map = mapObject.GetComponent<ScenarioMap>();
        map.guestSpawnPoint = Child(mapObject, "GuestSpawnPoint", CellPosition(spawn)).transform;
        map.guestDespawnPoint = Child(mapObject, "GuestDespawnPoint", CellPosition(exit)).transform;
        // From (0, 15, -15), a 45 degree downward pitch points the camera straight at the origin.
        map.cameraStartPosition = Child(mapObject, "CameraStart", new Vector3(0, 15, -15)).transform;
        map.cameraStartPosition.rotation = Quaternion.Euler(45, 0, 0);

        GameObject road = Child(mapObject, "MainRoad", CellPosition(roadStart), typeof(CarDispenser));
        // The road faces roadDirection: +x for the sandbox maps, +z for the saloon.
        road.transform.rotation = Quaternion.LookRotation(roadDirection);
        CarDispenser dispenser = road.GetComponent<CarDispenser>();
        dispenser.CarPrefabs = carPrefabs;
        dispenser.DeliveryTruckPrefab = deliveryTruckPrefab;
        dispenser.Distance = 29;
        dispenser.DropoffPoint = 0.5f;
        dispenser.CarSpeed = 5;
        dispenser.minimumSpawnInterval = 15;
        dispenser.spawnIntervalRandomness = 10;
        map.mainRoad = dispenser;
        scenario.mapPrefab = mapObject;
    }
}
