using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// A fresh world for one test, started as the player starts the game: the project's scenes
/// registered, scene 0 loaded, frames of 1/30 s. What the game logs as errors is collected, so a
/// test can require a run without exceptions.
/// </summary>
public class GameWorld : IDisposable
{
    readonly StringWriter errors = new StringWriter();
    readonly TextWriter previousError = Console.Error;

    public GameWorld()
    {
        string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
        Console.SetError(errors);
        GameScenes.Register();
        EngineHost.Reset();
        EngineHost.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
        SceneManager.LoadSceneAsync(0);
        Frames(30);
    }

    public string Errors { get { return errors.ToString(); } }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            EngineHost.Frame(1f / 30f);
    }

    public void Seconds(float seconds)
    {
        Frames((int)Math.Round(seconds * 30));
    }

    /// <summary> The active GameObject at that path from a root of a loaded scene; "Name[n]" is the n-th child of that name (from 0). </summary>
    public GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        var level = Enumerable.Range(0, SceneManager.sceneCount)
            .SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects())
            .Where(g => g.name == parts[0]).Select(g => g.transform).ToList();
        for (int i = 1; i < parts.Length; i++)
        {
            string name = parts[i];
            int nth = -1;
            if (name.EndsWith("]"))
            {
                nth = int.Parse(name.Substring(name.LastIndexOf('[') + 1).TrimEnd(']'));
                name = name.Substring(0, name.LastIndexOf('['));
            }
            level = level.SelectMany(t => t.Cast<Transform>().Where(c => c.gameObject.name == name)
                .Skip(Math.Max(nth, 0)).Take(nth >= 0 ? 1 : int.MaxValue)).ToList();
        }
        GameObject found = level.Select(t => t.gameObject).FirstOrDefault(g => g.activeInHierarchy);
        Assert.True(found != null, "no active object at " + path);
        return found;
    }

    /// <summary> A left click on the button or toggle at that path, then one frame. </summary>
    public void Click(string path)
    {
        ClickObject(Find(path));
    }

    /// <summary> A click (left unless told) on the button of that object itself, then one frame. </summary>
    public void ClickObject(GameObject target, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
    {
        var data = new PointerEventData(EventSystem.current);
        data.button = button;
        foreach (IPointerClickHandler handler in target.GetComponentsInChildren<IPointerClickHandler>())
        {
            if (((Component)handler).gameObject == target)
                handler.OnPointerClick(data);
        }
        Frames(1);
    }

    /// <summary> The key pressed for one frame, then released. </summary>
    public void Key(KeyCode key)
    {
        EngineHost.SetKey(key, true);
        Frames(1);
        EngineHost.SetKey(key, false);
        Frames(1);
    }

    /// <summary> The mouse over the grid cell (x, z) of that floor, through the main camera. </summary>
    public void MouseOverCell(int x, int z, int floor = 0)
    {
        MouseOverWorld(Grid.Instance.GetCell(x, z, floor).worldPosition, 1);
    }

    /// <summary> The mouse over that world point through the main camera, then that many frames. </summary>
    public void MouseOverWorld(Vector3 point, int frames = 2)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(point);
        EngineHost.SetMousePosition(new Vector3(screen.x, screen.y, 0f));
        Frames(frames);
    }

    /// <summary> A drag with mouse button 0 held from one world point to another (a wall drag in wall mode). </summary>
    public void Drag(Vector3 from, Vector3 to)
    {
        MouseOverWorld(from);
        EngineHost.SetMouseButton(0, true);
        Frames(2);
        MouseOverWorld(to);
        EngineHost.SetMouseButton(0, false);
        Frames(2);
    }

    /// <summary> The Walls tool, then walls dragged round the cells 10..15 x 10..15 (corners -5 and 1) on a floor: 24 walls. </summary>
    public void DragRoomWalls(int floor = 0)
    {
        float y = floor * Grid.Instance.heightInterval;
        Click("Canvas/HUD/Build/Walls");
        Drag(new Vector3(-5, y, -5), new Vector3(1, y, -5));
        Drag(new Vector3(1, y, -5), new Vector3(1, y, 1));
        Drag(new Vector3(1, y, 1), new Vector3(-5, y, 1));
        Drag(new Vector3(-5, y, 1), new Vector3(-5, y, -5));
    }

    /// <summary> That room's walls dragged, then a door put with the Doors tool in its north wall at cell x 12 (the road side). </summary>
    public void RoomWithNorthDoor()
    {
        DragRoomWalls();
        Click("Canvas/HUD/Build/Doors");
        MouseOverWorld(new Vector3(-2.5f, 1f, 1f));
        MouseClick();
    }

    /// <summary> Walls round the cells 10..15 x 10..15 put through WallPlacer.AddWall (as a wall drag) and a south door at cell x 13 (AddDoor). </summary>
    public static void PlacedRoom()
    {
        WallPlacer walls = UnityEngine.Object.FindObjectOfType<WallPlacer>();
        for (int i = 0; i < 6; i++)
        {
            walls.AddWall(new Vector3(-4.5f + i, 0, -5), false);
            walls.AddWall(new Vector3(-4.5f + i, 0, 1), false);
            walls.AddWall(new Vector3(-5, 0, -4.5f + i), false);
            walls.AddWall(new Vector3(1, 0, -4.5f + i), i == 5);
        }
        walls.AddDoor(new Vector3(-1.5f, 0, -5));
    }

    /// <summary> The item placed on cell (x, z), turned by yaw, as a click with it selected in the shop does. </summary>
    public static GameObject Place(Item item, int x, int z, float yaw = 0)
    {
        return UnityEngine.Object.FindObjectOfType<ObjectPlacer>().PlaceItem(item, new Vector2Int(x, z), Quaternion.Euler(0, yaw, 0), 0);
    }

    /// <summary> A shop tile picked: the Items window, the tab of its page (0 Restaurant, 1 Kitchen, 2 Decor), the tile; then a click on cell (x, z). </summary>
    public void PlaceFromShop(int page, string tile, int x, int z)
    {
        Click("Canvas/HUD/Build/Items");
        ClickObject(Find("Canvas/Windows/Window(Clone)/Tabs").transform.GetChild(page).gameObject);
        Click("Canvas/Windows/Window(Clone)/Items/" + new[] { "Restaurant", "Kitchen", "Decor" }[page] + "/" + tile);
        ClickCell(x, z);
    }

    /// <summary> The Waiter tile of the staff window picked, then a click on cell (x, z). </summary>
    public void PlaceWaiter(int x, int z)
    {
        Click("Canvas/HUD/Management/Staff");
        Click("Canvas/Windows/Window(Clone)/Staff/Waiter");
        ClickCell(x, z);
    }

    /// <summary> A hire through the staff window's Hire button (WaiterManager.BuyWaiter); the waiter hired. </summary>
    public Waiter Hire()
    {
        Click("Canvas/HUD/Management/Staff");
        Click("Canvas/Windows/Window(Clone)/Staff/Hire");
        Frames(2);
        return WaiterManager.Instance.waiters[WaiterManager.Instance.waiters.Count - 1] as Waiter;
    }

    /// <summary> The key held down for that many seconds of play, then released for one frame. </summary>
    public void Hold(KeyCode key, float seconds)
    {
        EngineHost.SetKey(key, true);
        Seconds(seconds);
        EngineHost.SetKey(key, false);
        Frames(1);
    }

    /// <summary> The mouse over the grid cell (x, z) of that floor, then a left click there. </summary>
    public void ClickCell(int x, int z, int floor = 0)
    {
        MouseOverCell(x, z, floor);
        MouseClick();
    }

    /// <summary> A click of mouse button 0 (left) or 1 (right) where the mouse is. </summary>
    public void MouseClick(int button = 0)
    {
        EngineHost.SetMouseButton(button, true);
        Frames(1);
        EngineHost.SetMouseButton(button, false);
        Frames(1);
    }

    public string Text(string path)
    {
        return Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary> From the main menu to a new game's level, through the menu's New Game button. </summary>
    public void StartNewGame()
    {
        Click("Canvas/MainMenu/NewGame");
        Seconds(5);
    }

    /// <summary> From the main menu's Game Modes through the buttons at those paths to a level (5 s to load). </summary>
    public void StartFromGameModes(params string[] buttons)
    {
        Click("Canvas/MainMenu/GameModes");
        foreach (string button in buttons)
            Click(button);
        Seconds(5);
    }

    /// <summary> A fresh world taken on through the main menu's New Game to the level. </summary>
    public static GameWorld NewGame()
    {
        GameWorld world = new GameWorld();
        world.StartNewGame();
        return world;
    }

    public void Dispose()
    {
        Console.SetError(previousError);
    }
}
