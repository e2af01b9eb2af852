using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Build mode (issue 8): placing, selling, selecting and moving objects, walls, doors and windows,
/// stairs, floor and wall paint, land, overlays and the opening checklist, each driven as the
/// player does: HUD and shop buttons, then the mouse over the grid.
/// </summary>
public class BuildModeTests
{
    const string Shop = "Canvas/Windows/Window(Clone)/Items/";

    // ---- the player ----

    /// <summary> A wall drag in wall mode from grid corner (x0, z0) to (x1, z1) on a floor. </summary>
    static void Drag(GameWorld world, float x0, float z0, float x1, float z1, int floor = 0)
    {
        float y = floor * Grid.Instance.heightInterval;
        world.Drag(new Vector3(x0, y, z0), new Vector3(x1, y, z1));
    }

    /// <summary> The shop tile at page/name clicked, then a click on cell (x, z). </summary>
    static void Buy(GameWorld world, string tile, int x, int z, int floor = 0)
    {
        if (Object.FindObjectsOfType<ItemWindow>().Length == 0)
            world.Click("Canvas/HUD/Build/Items");
        OpenTab(world, "Items", tile.Split('/')[0]);
        world.Click(Shop + tile);
        world.ClickCell(x, z, floor);
    }

    /// <summary> A click on the tab of that page in the frame of a tabbed window. </summary>
    static void OpenTab(GameWorld world, string content, string page)
    {
        Transform tabs = world.Find("Canvas/Windows/Window(Clone)/" + content).transform.parent.Find("Tabs");
        UnityEngine.UI.Button tab = tabs.Cast<Transform>().Select(t => t.GetComponent<UnityEngine.UI.Button>())
            .First(b => b.GetComponentInChildren<UnityEngine.UI.Text>().text == page);
        var data = new PointerEventData(EventSystem.current);
        data.button = PointerEventData.InputButton.Left;
        tab.OnPointerClick(data);
        world.Frames(1);
    }

    /// <summary> A click on the paint button of that name on the Floor or Wall page of the paint window. </summary>
    static void Paint(GameWorld world, string page, string paint)
    {
        if (Object.FindObjectsOfType<PainterButton>().Length == 0)
            world.Click("Canvas/HUD/Build/Paint");
        OpenTab(world, "Paint", page);
        PainterButton button = Object.FindObjectsOfType<PainterButton>().First(b => b.floorPaint.paintName == paint);
        var data = new PointerEventData(EventSystem.current);
        data.button = PointerEventData.InputButton.Left;
        button.GetComponent<UnityEngine.UI.Button>().OnPointerClick(data);
        world.Frames(1);
    }

    /// <summary> The door, staff door or window tool, then a click on the wall seen over cell (x, z). </summary>
    static void OnWall(GameWorld world, string tool, int x, int z)
    {
        world.Click("Canvas/HUD/Build/" + tool);
        world.MouseOverCell(x, z);
        world.Frames(2);
        world.MouseClick();
    }

    static Vector3[] Path(int x0, int z0, int x1, int z1, bool staff = true, int floor1 = 0)
    {
        return Pathfinding.FindPath(Cell(x0, z0).worldPosition, Cell(x1, z1, floor1).worldPosition, false, staff);
    }

    static GameObject[] Named(string name)
    {
        return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToArray();
    }

    static float Money { get { return MoneyManager.Instance.money; } }

    static GridCell Cell(int x, int z, int floor = 0) { return Grid.Instance.GetCell(x, z, floor); }

    static ObjectInfo On(int x, int z, int floor = 0) { return ObjectManager.Instance.GetObject(Cell(x, z, floor).objectID); }

    static string Hint { get { return PlacementHints.Instance.text.text; } }

    // ---- B1: buy and place ----

    [Fact]
    public void ShopItemFollowsTheMouseRotatesAndIsPlacedCharged()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            world.DragRoomWalls();
            world.Click("Canvas/HUD/Build/Items");
            float before = Money;
            world.Click(Shop + "Restaurant/Table");
            Assert.Equal(PlacementMode.Item, ObjectManager.placementMode);
            world.MouseOverCell(12, 12);
            world.Frames(10);
            GameObject ghost = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).First(g => g.name == "Table(Clone)");
            Assert.True(Vector3.Distance(Cell(12, 12).worldPosition, ghost.transform.position) < 0.1f);
            float yaw = ghost.transform.eulerAngles.y;
            world.Key(KeyCode.R);
            Assert.Equal((yaw + 90) % 360, ghost.transform.eulerAngles.y, 1);
            world.MouseClick();

            ObjectInfo table = On(12, 12);
            Assert.NotNull(table);
            Assert.Equal("Table", table.objectItem.name);
            Assert.Equal((yaw + 90) % 360, table.obj.transform.eulerAngles.y, 1);
            Assert.Equal(before - 30, Money);
            Assert.Equal(PlacementMode.None, ObjectManager.placementMode);

            // A chair beside it becomes a seat at that table.
            Buy(world, "Restaurant/Chair", 12, 13);
            Assert.Equal(before - 45, Money);
            Assert.NotNull(SeatManager.Instance.GetSeat(SeatState.Empty));
            Assert.Equal(1, ObjectManager.Instance.ItemCount(GameAssets.Get().chair));

            // An outside item on owned land outside is charged as well.
            Buy(world, "Decor/Bench", 18, 18);
            Assert.Equal("Bench", On(18, 18).objectItem.name);
            Assert.Equal(before - 65, Money);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void PlacementIsRefusedOutsideOnOccupiedCellsOnTheWrongFloorAndWithoutMoney()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            world.DragRoomWalls();
            float before = Money;

            // Outside the room.
            Buy(world, "Restaurant/Chair", 20, 20);
            Assert.Equal("必须放在室内", Hint);
            Assert.Equal(PlacementMode.Item, ObjectManager.placementMode);
            world.Key(KeyCode.Escape);

            // On an occupied cell.
            Buy(world, "Restaurant/Table", 12, 12);
            Buy(world, "Restaurant/Chair", 12, 12);
            Assert.Equal("Table", On(12, 12).objectItem.name);
            world.Key(KeyCode.Escape);

            // An outside item inside, then on the upper floor.
            Buy(world, "Decor/Bench", 13, 13);
            Assert.Equal("不能放在那里", Hint);
            world.Key(KeyCode.Escape);
            world.Click("Canvas/HUD/Build/FloorUp");
            // (Upper cells are never owned land, so the land check refuses it before the floor check.)
            Buy(world, "Decor/Bench", 20, 20, 1);
            Assert.Equal("不能放在那里", Hint);
            Assert.Null(On(20, 20, 1));
            world.Key(KeyCode.Escape);
            world.Click("Canvas/HUD/Build/FloorDown");
            // A path on land not owned yet costs nothing.
            Buy(world, "Decor/Path", 3, 3);
            Assert.Null(On(3, 3));
            world.Key(KeyCode.Escape);
            Assert.Equal(before - 30, Money);

            // Not affordable.
            MoneyManager.Instance.money = 20;
            Buy(world, "Restaurant/Table", 13, 12);
            Assert.Equal("You can't afford that", Hint);
            Assert.Null(On(13, 12));
            Assert.Equal(20, Money);
        }
    }

    [Fact]
    public void ChairOnChairReplacesItForTheDifference()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            world.DragRoomWalls();
            Buy(world, "Restaurant/Table", 12, 12);
            Buy(world, "Restaurant/Chair", 12, 13);
            float before = Money;
            GameObject old = On(12, 13).obj;

            Buy(world, "Decor/Armchair", 12, 13);
            Assert.True(old == null);
            Assert.Equal("Armchair", On(12, 13).objectItem.name);
            // 90% of the old chair (15) against the new one's 25.
            Assert.Equal(before - (25 - 13), Money);
            Assert.Equal(0, ObjectManager.Instance.ItemCount(GameAssets.Get().chair));

            // The same chair on itself is no replacement.
            world.Key(KeyCode.Escape);
            Buy(world, "Decor/Armchair", 12, 13);
            Assert.Equal(before - 12, Money);
        }
    }

    // ---- B2: sell ----

    [Fact]
    public void DeleteModeSellsForEightyPercentAndRefusesObjectsInUse()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            world.DragRoomWalls();
            Buy(world, "Restaurant/Table", 12, 12);
            Buy(world, "Restaurant/Chair", 12, 13);
            Buy(world, "Restaurant/Sink", 14, 14);
            Buy(world, "Kitchen/Oven", 13, 14);
            Buy(world, "Kitchen/Cabinet", 14, 12);
            float before = Money;

            world.Click("Canvas/HUD/Build/Delete");
            Assert.Equal(PlacementMode.Edit, ObjectManager.placementMode);
            world.ClickCell(14, 14);
            Assert.Equal(before + 32, Money);
            Assert.False(Cell(14, 14).occupied);
            Assert.Null(On(14, 14));

            // A table whose seat is taken stays.
            SeatManager.Instance.ChangeSeatStateSimple(SeatManager.Instance.GetSeat(SeatState.Empty), SeatState.Occupied);
            world.ClickCell(12, 12);
            Assert.Equal("Item is in use", Hint);
            Assert.NotNull(On(12, 12));
            Assert.Equal(before + 32, Money);

            // An idle oven and cabinet sold leave the kitchen's plate holders and its oven.
            world.ClickCell(13, 14);
            world.ClickCell(14, 12);
            Assert.Null(On(13, 14));
            Assert.Null(On(14, 12));
            Assert.Empty(KitchenManager.Instance.plateHolders);
            Assert.True((object)Restaurant.Instance.kitchen == null);

            // Right-click leaves delete mode.
            world.MouseClick(1);
            Assert.Equal(PlacementMode.None, ObjectManager.placementMode);
        }
    }

    // ---- B3: select, move, remove ----

    [Fact]
    public void SelectedObjectMenuMovesCancelsAndRemoves()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            world.DragRoomWalls();
            Buy(world, "Restaurant/Sink", 12, 12);
            world.Key(KeyCode.Escape);
            float before = Money;

            // The click opens the default menu, named after the object, and it stays open.
            world.ClickCell(12, 12);
            world.Frames(5);
            Assert.True(world.Find("Canvas/ObjectMenus/Sink").activeSelf);

            // Move: it follows the mouse and lands where clicked, for free.
            world.Click("Canvas/ObjectMenus/Sink/Move");
            Assert.Equal(PlacementMode.ItemMoving, ObjectManager.placementMode);
            Assert.False(Cell(12, 12).occupied);
            world.ClickCell(14, 13);
            Assert.Equal("Sink", On(14, 13).objectItem.name);
            Assert.False(Cell(12, 12).occupied);
            Assert.Equal(before, Money);

            // Escape and right-click put a moved object back.
            world.ClickCell(14, 13);
            world.Click("Canvas/ObjectMenus/Sink/Move");
            world.MouseOverCell(11, 11);
            world.Frames(3);
            world.Key(KeyCode.Escape);
            Assert.Equal("Sink", On(14, 13).objectItem.name);
            Assert.True(Vector3.Distance(Cell(14, 13).worldPosition, On(14, 13).obj.transform.position) < 0.01f);
            world.ClickCell(14, 13);
            world.Click("Canvas/ObjectMenus/Sink/Move");
            world.MouseOverCell(11, 11);
            world.MouseClick(1);
            Assert.Equal(PlacementMode.None, ObjectManager.placementMode);
            Assert.Equal("Sink", On(14, 13).objectItem.name);

            // The Delete key sells the selected object.
            world.ClickCell(14, 13);
            world.Key(KeyCode.Delete);
            Assert.Null(On(14, 13));
            Assert.Equal(before + 32, Money);
            Assert.DoesNotContain(world.Find("Canvas/ObjectMenus").transform.Cast<Transform>(), t => t.gameObject.activeSelf);
        }
    }

    // ---- B4: walls ----

    [Fact]
    public void DraggedWallsAreChargedAndEncloseAFlooredRoofedInside()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            float before = Money;
            world.Click("Canvas/HUD/Build/Walls");
            Drag(world, -5, -5, 1, -5);
            Assert.Equal(before - 60, Money);
            Assert.False(Cell(12, 12).insideRestaurant);
            Drag(world, 1, -5, 1, 1);
            Drag(world, 1, 1, -5, 1);
            Drag(world, -5, 1, -5, -5);
            Assert.Equal(before - 240, Money);
            for (int x = 10; x <= 15; x++)
                for (int z = 10; z <= 15; z++)
                    Assert.True(Cell(x, z).insideRestaurant && Cell(x, z).floorObject != null && Cell(x, z, 1).isRoof, x + "," + z);
            Assert.False(Cell(9, 12).insideRestaurant);
            Assert.False(Cell(16, 12).insideRestaurant);
            Assert.True(Grid.Instance.ExteriorBuild());

            // With all land bought (debug panel), a room along the grid's far edge, across its
            // whole width, gets one roof (seen from the upper floor, beside the first room's).
            EngineHost.SetKey(KeyCode.Return, true);
            world.Key(KeyCode.F11);
            EngineHost.SetKey(KeyCode.Return, false);
            world.Click("Canvas/Windows/Window(Clone)/RecordOptions/BuyAllLand");
            world.Click("Canvas/HUD/Build/Walls");
            Drag(world, -15, 13, 15, 13);
            Assert.True(Cell(0, 28).insideRestaurant && Cell(29, 29).insideRestaurant);
            world.Click("Canvas/HUD/Build/FloorUp");
            Assert.Equal(2, Object.FindObjectsOfType<RoofGenerator>().Length);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void WallRemovalRefundsAndOpensTheRoomAndTooLittleMoneyBuildsNothing()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            world.DragRoomWalls();
            float before = Money;
            world.Click("Canvas/HUD/Build/Delete");
            // The south wall by cell (12, 10), seen from the camera's side.
            world.ClickCell(12, 10);
            Assert.Equal(before + 7, Money);
            // The room stays inside (floors are kept), but it opens to the outside.
            Assert.NotNull(Pathfinding.FindPath(Cell(12, 5).worldPosition, Cell(12, 12).worldPosition, false));
            world.MouseClick(1);

            MoneyManager.Instance.money = 15;
            world.Click("Canvas/HUD/Build/Walls");
            Drag(world, -5, -6, 1, -6);
            Assert.Equal(15, Money);
            Assert.Equal("You can't afford that", Hint);
            Assert.NotNull(Pathfinding.FindPath(Cell(12, 5).worldPosition, Cell(12, 12).worldPosition, false));
        }
    }

    // ---- B5: doors and windows ----

    [Fact]
    public void DoorsLetTheRestaurantBeEnteredStaffDoorsOnlyStaffAndDoorsSwing()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            world.DragRoomWalls();
            Assert.Null(Path(12, 5, 12, 12));

            // A staff door in the north wall (seen over cell (13, 16)): staff paths only.
            OnWall(world, "StaffDoors", 13, 16);
            Assert.Single(Named("StaffDoor(Clone)"));
            Assert.Equal(PlacementMode.None, ObjectManager.placementMode);
            Assert.NotNull(Path(12, 20, 12, 12));
            Assert.Null(Path(12, 20, 12, 12, false));
            // The guests' failed search is not taken for the staff's.
            Assert.NotNull(Path(12, 20, 12, 12));

            // A guest door in the south wall (over cell (12, 10)), a window in the west wall.
            OnWall(world, "Doors", 12, 10);
            Assert.NotNull(Path(12, 5, 12, 12, false));
            // Without diagonals every step is along x or z.
            Vector3[] path = Path(12, 5, 14, 14, false);
            Assert.All(path.Skip(1).Zip(path), s => Assert.True(s.First.x == s.Second.x || s.First.z == s.Second.z));
            OnWall(world, "Windows", 9, 12);
            Assert.Single(Named("Window(Clone)"));
            // No way through the window: round by the door.
            Assert.True(Path(9, 11, 10, 11).Length > 5);

            // An agent on both sides of the door swings it open; it closes when they are gone.
            Door door = Named("Door(Clone)").Select(g => g.GetComponent<Door>()).First(d => d.enabled);
            for (int i = 0; i < 10; i++)
            {
                Cell(12, 9).agentOnCell = Time.time;
                Cell(12, 10).agentOnCell = Time.time - 0.1f;
                world.Frames(1);
            }
            // A quarter turn (about y) has a quaternion y of sin 45°.
            Assert.True(Mathf.Abs(door.doorTransform.localRotation.y) > 0.7f);
            world.Seconds(2);
            Assert.True(Mathf.Abs(door.doorTransform.localRotation.y) < 0.01f);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- B6: stairs ----

    [Fact]
    public void StairsToAWalledUpperFloorLinkPathsBetweenFloors()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            world.DragRoomWalls();
            OnWall(world, "Doors", 12, 10);
            Buy(world, "Restaurant/Stairs", 11, 11);
            Assert.Equal("顶层空间不足", Hint);
            world.Key(KeyCode.Escape);

            world.Click("Canvas/HUD/Build/FloorUp");
            world.DragRoomWalls(1);
            world.Click("Canvas/HUD/Build/FloorDown");
            Assert.True(Cell(13, 13, 1).insideRestaurant);
            // (A failed search is cached until walls change, so the check after uses other cells.)
            Assert.Null(Path(14, 14, 14, 14, true, 1));

            float before = Money;
            Buy(world, "Restaurant/Stairs", 11, 11);
            Assert.Equal(before - 200, Money);
            Assert.Equal("Stairs", On(11, 11).objectItem.name);
            Assert.True(Cell(11, 13, 1).occupied);
            Assert.NotNull(Path(13, 13, 13, 13, true, 1));
            Assert.NotNull(Path(12, 5, 13, 14, false, 1));
            Assert.Equal("", world.Errors);
        }
    }

    // ---- B7, B8: paint ----

    [Fact]
    public void FloorPaintIsChargedAndChangesTheCellsPaintAndDecor()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            world.DragRoomWalls();
            float before = Money;
            float decor = Cell(12, 12).stats.Decor;
            Paint(world, "Floor", "TileFloor");
            Assert.Equal(PlacementMode.Painting, ObjectManager.placementMode);
            world.ClickCell(12, 12);
            Assert.Equal("TileFloor", Cell(12, 12).paint.paintName);
            Assert.Equal(decor + 10, Cell(12, 12).stats.Decor);
            Assert.Equal(before - 2, Money);

            // The same paint again is free; outside nothing is painted; without money nothing.
            world.MouseClick();
            world.ClickCell(20, 20);
            Assert.Equal(before - 2, Money);
            Assert.Equal("WoodFloor", Cell(20, 20).paint.paintName);
            MoneyManager.Instance.money = 1;
            world.ClickCell(13, 12);
            Assert.Equal("WoodFloor", Cell(13, 12).paint.paintName);
            Assert.Equal(1, Money);

            // Right-click ends painting.
            world.MouseClick(1);
            Assert.Equal(PlacementMode.None, ObjectManager.placementMode);
        }
    }

    [Fact]
    public void WallPaintOnEitherFaceIsChargedAndAddsDecorToTheRoomItFaces()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            world.DragRoomWalls();
            float before = Money;
            Paint(world, "Wall", "Wallpaper");
            // The north wall's south face (over cell (13, 16)) faces cell (13, 15).
            float decor = Cell(13, 15).stats.Decor;
            world.ClickCell(13, 16);
            Assert.Equal(before - 10, Money);
            Assert.Equal(decor + 20, Cell(13, 15).stats.Decor);

            // The west wall's east face (over cell (9, 12)) faces cell (10, 11).
            decor = Cell(10, 11).stats.Decor;
            world.ClickCell(9, 12);
            Assert.Equal(before - 20, Money);
            Assert.Equal(decor + 20, Cell(10, 11).stats.Decor);

            // Plaster over the wallpaper: decor 5 for 20.
            Paint(world, "Wall", "Plaster");
            decor = Cell(13, 15).stats.Decor;
            world.ClickCell(13, 16);
            Assert.Equal(before - 25, Money);
            Assert.Equal(decor - 15, Cell(13, 15).stats.Decor);

            // Short of money the face stays as it was, so the paint still costs its price later.
            MoneyManager.Instance.money = 4;
            decor = Cell(10, 11).stats.Decor;
            world.ClickCell(9, 12);
            Assert.Equal(4, Money);
            Assert.Equal(decor, Cell(10, 11).stats.Decor);
            MoneyManager.Instance.money = 100;
            world.ClickCell(9, 12);
            Assert.Equal(95, Money);
            Assert.Equal(decor - 15, Cell(10, 11).stats.Decor);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- B9: land ----

    [Fact]
    public void BoughtLandIsOwnedChargedAndFenced()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            // Locked until the first guest-count level is reached.
            world.Click("Canvas/HUD/Build/BuyLand");
            Assert.NotEqual(PlacementMode.LandBuying, ObjectManager.placementMode);
            GuestManager.Instance.maxGuests = 10;
            world.Click("Canvas/HUD/Management/Levels");
            world.Frames(2);

            world.Click("Canvas/HUD/Build/BuyLand");
            Assert.Equal(PlacementMode.LandBuying, ObjectManager.placementMode);
            Assert.False(Cell(7, 12).landOwned);
            Assert.Contains(Named("Fence(Clone)"), f => Mathf.Abs(f.transform.position.x + 7) < 0.3f && Mathf.Abs(f.transform.position.z + 2.5f) < 0.1f);
            float before = Money;
            world.ClickCell(7, 12);
            Assert.True(Cell(7, 12).landOwned);
            Assert.Equal(before - 5, Money);
            Assert.DoesNotContain(Named("Fence(Clone)"), f => Mathf.Abs(f.transform.position.x + 7) < 0.3f && Mathf.Abs(f.transform.position.z + 2.5f) < 0.1f);
            Assert.Contains(Named("Fence(Clone)"), f => Mathf.Abs(f.transform.position.x + 8) < 0.3f && Mathf.Abs(f.transform.position.z + 2.5f) < 0.1f);

            // Owned land is not sold twice; without money nothing is bought.
            world.MouseClick();
            Assert.Equal(before - 5, Money);
            MoneyManager.Instance.money = 3;
            world.ClickCell(7, 13);
            Assert.False(Cell(7, 13).landOwned);
            Assert.Equal(3, Money);
        }
    }

    // ---- B10: overlays ----

    [Fact]
    public void OverlaysPaintTheCellsStatsAndCloseInPlacementModes()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            world.DragRoomWalls();
            Buy(world, "Decor/Plant", 12, 12);
            OverLay overlay = Object.FindObjectOfType<OverLay>();
            Texture2D texture = (Texture2D)overlay.plate.material.mainTexture;

            world.Click("Canvas/HUD/Overlays/Decor");
            Assert.Equal(Overlays.Decor, overlay.overlay);
            Assert.True(overlay.plate.enabled);
            // From red (decor 0) toward green (decor 650): greener by the plant than in the corner.
            Color plant = texture.GetPixel(29 - 12, 29 - 12);
            Assert.True(plant.g > texture.GetPixel(29 - 15, 29 - 15).g);
            Assert.Equal(Mathf.Abs(Cell(12, 12).stats.Decor / 650f - 0.5f), plant.a, 3);
            Assert.Equal(0, texture.GetPixel(29 - 20, 29 - 20).a);

            world.Click("Canvas/HUD/Overlays/Hygene");
            Assert.Equal(Overlays.Hygene, overlay.overlay);
            // Red, the stronger the dirtier the cell.
            Color hygene = texture.GetPixel(29 - 12, 29 - 12);
            Assert.True(hygene.r > hygene.g);
            Assert.Equal((1 - Mathf.Clamp01(Cell(12, 12).stats.Hygene)) * 0.4f, hygene.a, 3);
            world.Click("Canvas/HUD/Overlays/Sound");
            Assert.Equal(Overlays.Sound, overlay.overlay);
            world.Click("Canvas/HUD/Overlays/Sound");
            Assert.Equal(Overlays.None, overlay.overlay);
            Assert.False(overlay.plate.enabled);

            world.Click("Canvas/HUD/Overlays/Decor");
            world.Click("Canvas/HUD/Build/Walls");
            Assert.Equal(Overlays.None, overlay.overlay);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- B11: the opening checklist ----

    [Fact]
    public void ChecklistCrossesOutPlacedItemsAndOpensTheRestaurantWhenAllArePlaced()
    {
        using (GameWorld world = GameWorld.NewGame())
        {
            world.DragRoomWalls();
            string text = Object.FindObjectOfType<CheckList>().text.text;
            Assert.Contains("<i> Cabinet", text);
            Assert.DoesNotContain("<s>", text);
            Buy(world, "Kitchen/Cabinet", 11, 11);
            text = Object.FindObjectOfType<CheckList>().text.text;
            Assert.Contains("<s>Cabinet</s>", text);
            Assert.DoesNotContain("<s>Shelf</s>", text);
            Buy(world, "Kitchen/Cabinet", 12, 11);
            Assert.False(Restaurant.Instance.Openable);
            Buy(world, "Kitchen/Shelf", 13, 11);
            Buy(world, "Kitchen/Dishwasher", 14, 11);
            Assert.True(Restaurant.Instance.Openable);
            Assert.Equal("营业", world.Text("Canvas/HUD/Open"));
            world.Seconds(1);
            Assert.Null(Object.FindObjectOfType<CheckList>());
            // The faded checklist no longer listens: a later placement leaves a closed restaurant closed.
            Assert.False(Restaurant.Instance.Open);
            GameWorld.Place(GameAssets.Get().plant, 12, 13);
            Assert.False(Restaurant.Instance.Open);
            Assert.Equal("", world.Errors);
        }
    }
}
