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

    /// <summary> The active GameObject at that path from a root of a loaded scene. </summary>
    public GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        var level = Enumerable.Range(0, SceneManager.sceneCount)
            .SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects())
            .Where(g => g.name == parts[0]).Select(g => g.transform).ToList();
        for (int i = 1; i < parts.Length; i++)
            level = level.SelectMany(t => t.Cast<Transform>()).Where(c => c.gameObject.name == parts[i]).ToList();
        GameObject found = level.Select(t => t.gameObject).FirstOrDefault(g => g.activeInHierarchy);
        Assert.True(found != null, "no active object at " + path);
        return found;
    }

    /// <summary> A left click on the button or toggle at that path, then one frame. </summary>
    public void Click(string path)
    {
        var data = new PointerEventData(EventSystem.current);
        data.button = PointerEventData.InputButton.Left;
        GameObject target = Find(path);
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
        Vector3 screen = Camera.main.WorldToScreenPoint(Grid.Instance.GetCell(x, z, floor).worldPosition);
        EngineHost.SetMousePosition(new Vector3(screen.x, screen.y, 0f));
        Frames(1);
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

    public void Dispose()
    {
        Console.SetError(previousError);
    }
}
