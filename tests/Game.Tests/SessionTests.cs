/*
 * Drives the game through its own UI in a GameWorld to check session handling: start-up with a
 * stored volume, new games in each mode, saving and loading, the escape menu, options, key
 * bindings, the camera, game speed, floors and the debug panel. Each test builds a world in a
 * using block, so the world is disposed when the test ends. It acts through clicks, keys, mouse
 * positions and steps of frames or seconds, then asserts on singletons, PlayerPrefs, save files
 * and UI text. The private helpers bundle repeated player actions and wait after them so the game
 * has applied their effect before the next step. Every test ends by requiring world.Errors to be
 * empty, so any logged error fails it.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Xunit;

/// <summary>
/// Session, settings and view (issue 7): boot and volume, new games, save and load, the escape
/// menu, options, key bindings, camera, game speed, floors and the debug panel.
/// </summary>
public class SessionTests
{
    /// <summary>
    /// Root of the window that HUD and escape-menu buttons open; helpers and tests append the
    /// window's page and control names to it.
    /// </summary>
    const string Windows = "Canvas/Windows/Window(Clone)";

    // ---- helpers: the player's hands where GameWorld has none ----

    // A value typed or chosen in the UI element at that path, as the example's `set` does.
    static void Set(GameWorld world, string path, object value)
    {
        // The control is chosen by the first of Slider, Toggle or TMP_Dropdown found on the
        // object, so the boxed value must be exactly a float, bool, int or string to unbox;
        // passing a double such as 0.4 instead of 0.4f to a slider throws InvalidCastException.
        GameObject go = world.Find(path);
        if (go.GetComponent<Slider>() != null)
            go.GetComponent<Slider>().value = (float)value;
        else if (go.GetComponent<Toggle>() != null)
            go.GetComponent<Toggle>().isOn = (bool)value;
        else if (go.GetComponent<TMP_Dropdown>() != null)
            go.GetComponent<TMP_Dropdown>().value = (int)value;
        else
        {
            // Any other object must carry an InputField; setting its text does not raise
            // onEndEdit, so the listener that acts on a finished entry is invoked by hand with the
            // new text.
            InputField field = go.GetComponent<InputField>();
            field.text = (string)value;
            field.onEndEdit.Invoke(field.text);
        }
        // One frame lets the control's handlers run before the caller asserts on their effect.
        world.Frames(1);
    }

    // A closed room of 24 walls around cells 10 to 15 (world -5 to 1); a right click ends wall placing.
    static void BuildRoom(GameWorld world)
    {
        // In a plain game this room takes money from 1000 to 760, so it costs 240 for its 24
        // walls; a creative game keeps all 1000.
        world.DragRoomWalls();
        world.MouseClick(1);
    }

    // Opens the window of that HUD button, picks the tile and places it on the cell; Escape ends placing.
    static void Place(GameWorld world, string hudButton, string tile, int x, int z)
    {
        // The tile path is looked up under the window this HUD button opens, so the second of game
        // time after the click comes before that lookup.
        world.Click(hudButton);
        world.Seconds(1);
        world.Click(Windows + "/" + tile);
        world.ClickCell(x, z);
        world.Key(KeyCode.Escape);
        world.Seconds(1);
    }

    // Wallpaper (the Paint window's Wall page, second paint) on the wall face the mouse is over at that cell.
    static void PaintWall(GameWorld world, int x, int z)
    {
        world.Click("Canvas/HUD/Build/Paint");
        world.Seconds(1);
        // Tab index 1 selects the Wall page and button index 1 its second paint, so every call
        // uses the same paint and a second call on the same cell repaints a face with the paint it
        // already has.
        world.Click(Windows + "/Tabs/Tab(Clone)[1]");
        world.Click(Windows + "/Paint/Wall/PaintButton(Clone)[1]");
        world.ClickCell(x, z);
        world.Key(KeyCode.Escape);
        world.Seconds(1);
    }

    // The paint record of the wall at that position: its two faces' paints.
    static string WallPaint(Vector3 position)
    {
        // Reads the WallPainter singleton's private paitedWalls dictionary by reflection; walls
        // are keyed by their world position, so the caller must pass the exact position vector the
        // painter stored. The result joins the inside and outside paint names with a slash, so one
        // string comparison checks both faces.
        IDictionary walls = (IDictionary)typeof(WallPainter).GetField("paitedWalls", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(WallPainter.Instance);
        Wall wall = (Wall)walls[position];
        return wall.insidePaint.name + "/" + wall.outsidePaint.name;
    }

    static int Walls()
    {
        // Counts wall renderers in the loaded scenes by object name: 24 after BuildRoom, and still
        // 24 after a load only if each wall is rebuilt exactly once.
        return Object.FindObjectsOfType<MeshRenderer>().Count(r => r.gameObject.name == "Wall(Clone)");
    }

    static string SavePath(string name)
    {
        // The file a save of that name is expected at: the persistent data folder, the name and
        // PersistentStorage.fileExtension; tests check for and delete saves through it.
        return Path.Combine(Application.persistentDataPath, name + PersistentStorage.fileExtension);
    }

    // Escape, Save in the escape menu, the name typed into the save dialog, Save.
    static void SaveFromEscapeMenu(GameWorld world, string name)
    {
        // The escape menu pauses the game and stays open after the dialog saves, which is why some
        // callers press Escape again and one clicks Save again without it.
        world.Key(KeyCode.Escape);
        world.Click(Windows + "/Escape/Save");
        Set(world, Windows + "/SaveDialog/FileName", name);
        world.Click(Windows + "/SaveDialog/Save");
        world.Seconds(1);
    }

    static void QuitToMenu(GameWorld world)
    {
        // Opens the escape menu, picks Quit and confirms in the quit dialog; the five seconds
        // cover the switch back to the main menu scenes.
        world.Key(KeyCode.Escape);
        world.Click(Windows + "/Escape/Quit");
        world.Click(Windows + "/QuitWindow/Quit");
        world.Seconds(5);
    }

    // ---- A1 boot and A8 volume ----

    [Fact]
    public void BootShowsTheMenuAndBringsBackTheVolume()
    {
        // A fresh world boots to the main menu; the volume slider set there must reach
        // AudioListener.volume at once.
        using (var world = new GameWorld())
        {
            world.Click("Canvas/MainMenu/Options");
            Set(world, "Canvas/Options/Volume", 0.4f);
            Assert.Equal(0.4f, AudioListener.volume);

            // The player quits (PlayerPrefs are saved on quitting; EngineHost.Quit would also shut
            // down every Singleton of this test process) and starts the game again.
            PlayerPrefs.Save();
            // The stored volume is written with PlayerPrefs.Save before EngineHost.Reset, and the
            // listener is set back to 1, so the 0.4 checked after reloading scene 0 can only come
            // from PlayerPrefs.
            EngineHost.Reset();
            AudioListener.volume = 1;
            SceneManager.LoadSceneAsync(0);
            world.Frames(30);

            // After 30 frames the persistent scene must sit at index 0 and the main menu at index
            // 1, in that order.
            Assert.Equal(new[] { "PresistantScene", "MainMenu" }, new[] { SceneManager.GetSceneAt(0).name, SceneManager.GetSceneAt(1).name });
            // Both sides are checked: the slider shows the stored value and the listener uses it.
            Assert.Equal(0.4f, MainMenu.Instance.slider.value);
            Assert.Equal(0.4f, AudioListener.volume);
            Assert.Equal("New Game", world.Text("Canvas/MainMenu/NewGame/Text"));
            Assert.Equal("", world.Errors);
        }
    }

    // ---- A2 new game ----

    [Fact]
    public void CreativeModePlaysWithoutSpending()
    {
        using (var world = new GameWorld())
        {
            // The Creative entry in the sandbox group of the new game menu starts a level with
            // SandboxMode on.
            world.StartFromGameModes("Canvas/NewGameMenu/Sandbox/Creative");

            BuildRoom(world);

            Assert.True(MoneyManager.Instance.SandboxMode);
            Assert.Equal(24, Walls());
            // Money stays at the starting 1000 although 24 walls were built; the same room leaves
            // a plain game at 760.
            Assert.Equal(1000f, MoneyManager.Instance.money);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void EachNewGameLoadsItsScenarioMoneyMapAndGoals()
    {
        using (var world = new GameWorld())
        {
            // Plain: the sandbox scenario, no goals, money is spent.
            world.StartNewGame();
            // A plain new game loads the sandbox map with no current scenario, no goal button, no
            // tutorial and money that is spent.
            Assert.Equal("SandboxScenarioMap(Clone)", Object.FindObjectOfType<ScenarioMap>().name);
            Assert.Null(ScenarioManager.Instance.currentScenario);
            // goalButton is compared with == so that a destroyed Unity object also counts as
            // absent; Assert.Null would accept only a true null reference.
            Assert.True(ScenarioManager.Instance.goalButton == null);
            Assert.False(MoneyManager.Instance.SandboxMode);
            Assert.False(Tutorial.Instance.tutorailEnabled);
            BuildRoom(world);
            // 1000 at the start less 760 left: the 24-wall room costs 240 here, while creative
            // mode keeps all 1000.
            Assert.Equal(760f, MoneyManager.Instance.money);

            // Each scenario from the scenario list.
            foreach (string scenario in new[] { "LasVegas", "SaloonScenario" })
            {
                // Each scenario is started from the main menu, so the running game is quit first;
                // its map object is named after the scenario plus Map(Clone).
                QuitToMenu(world);
                world.StartFromGameModes("Canvas/NewGameMenu/Scenarios", "Canvas/Scenarios/" + scenario);

                Assert.Equal(scenario, ScenarioManager.Instance.currentScenario.name);
                Assert.Equal(scenario + "Map(Clone)", Object.FindObjectOfType<ScenarioMap>().name);
                // SaloonScenario starts with 1500 and LasVegas with 1000.
                Assert.Equal(scenario == "SaloonScenario" ? 1500f : 1000f, MoneyManager.Instance.money);
                Assert.True(ScenarioManager.Instance.goalButton != null);
            }
            // Checked after the loop, so this reads the goal window of the last scenario started,
            // SaloonScenario, whose first challenge shows 0 of 1000.
            Assert.Equal("0 / 1000", world.Text("Canvas/ScenarioWindow/Scenario/Challenge1/Progress"));

            // The tutorial.
            QuitToMenu(world);
            // The tutorial mode turns the tutorial on, spends money and shows a non-empty first
            // step text.
            world.StartFromGameModes("Canvas/NewGameMenu/Tutorial");
            Assert.True(Tutorial.Instance.tutorailEnabled);
            Assert.False(MoneyManager.Instance.SandboxMode);
            Assert.NotEqual("", world.Text("Canvas/TutorialWindow/Tutorial/Text"));
            Assert.Equal("", world.Errors);
        }
    }

    // ---- A3 save and A4 load ----

    [Fact]
    public void SavedGameComesBackFromTheLoadList()
    {
        // NewGame starts a plain level; the room, a painted face, a table, a chair, a waiter,
        // fries on the menu and a loan give the save something of each kind to store.
        using (var world = GameWorld.NewGame())
        {
            BuildRoom(world);
            PaintWall(world, 12, 10);
            Place(world, "Canvas/HUD/Build/Items", "Items/Restaurant/Table", 12, 12);
            Place(world, "Canvas/HUD/Build/Items", "Items/Restaurant/Chair", 12, 14);
            Place(world, "Canvas/HUD/Management/Staff", "Staff/Waiter", 13, 12);
            world.Hire();
            // Fries on the menu, as the menu window's Add to menu does once its needs are met.
            MenuWindow.Instance.Select(0);
            MenuWindow.Instance.AddToMenu();
            world.Seconds(17);
            world.Click("Canvas/HUD/Loan/TakeLoan");

            // The snapshot taken just before saving: money after the loan, the paint record of one
            // room wall, the day and the waiters' names in list order; each is compared after
            // loading.
            float money = MoneyManager.Instance.money;
            string paint = WallPaint(new Vector3(-2.5f, 0, -5));
            int day = Clock.Instance.day;
            string[] waiters = WaiterManager.Instance.waiters.Select(w => w.staffname).ToArray();
            // The name typed into the dialog becomes the file name and the label in the load list.
            SaveFromEscapeMenu(world, "round");
            Assert.True(File.Exists(SavePath("round")));

            QuitToMenu(world);
            world.Click("Canvas/MainMenu/LoadGame");
            // With one save on disk the load list has a single LoadButton(Clone) whose label is
            // the save name.
            Assert.Equal("round", world.Text("Canvas/Load/List/LoadButton(Clone)/Text"));
            world.Click("Canvas/Load/List/LoadButton(Clone)");
            world.Click("Canvas/Load/Load");
            world.Seconds(5);

            Assert.Equal(money, MoneyManager.Instance.money);
            // The loan comes back with the money and shows as 100 with a trailing minus on the
            // HUD.
            Assert.Equal("100 $-", world.Text("Canvas/HUD/Loan/Loan"));
            Assert.Equal(24, Walls());
            Assert.Equal(paint, WallPaint(new Vector3(-2.5f, 0, -5)));
            Assert.Equal(1, ObjectManager.Instance.ItemCount(GameAssets.Get().table));
            Assert.Equal(1, ObjectManager.Instance.ItemCount(GameAssets.Get().chair));
            // Menu entries are compared as dish values in order, so exactly one Fries entry must
            // come back.
            Assert.Equal(new[] { Dish.Fries }, Menu.Instance.menu.Select(d => d.dish.dish));
            Assert.Equal(waiters, WaiterManager.Instance.waiters.Select(w => w.staffname));
            Assert.Equal(day, Clock.Instance.day);
            Assert.Equal("", world.Errors);

            // Painting the loaded face again with the paint it has costs nothing.
            PaintWall(world, 12, 10);
            Assert.Equal(money, MoneyManager.Instance.money);

            // A save naming an item the game no longer has (the chair, renamed) loads the rest.
            QuitToMenu(world);
            // Latin-1 maps each byte from 0 to 255 to one character and back, so every other byte
            // of the file survives the round trip; the replacement keeps the length, and the byte
            // 5 before the name matches the five letters of both names.
            string save = System.Text.Encoding.Latin1.GetString(File.ReadAllBytes(SavePath("round")));
            File.WriteAllBytes(SavePath("round"), System.Text.Encoding.Latin1.GetBytes(save.Replace("\u0005Chair", "\u0005Chaiz")));
            world.Click("Canvas/MainMenu/LoadGame");
            world.Click("Canvas/Load/List/LoadButton(Clone)");
            world.Click("Canvas/Load/Load");
            world.Seconds(5);
            // The table and the waiters still load although the chair's name is no longer known.
            Assert.Equal(1, ObjectManager.Instance.ItemCount(GameAssets.Get().table));
            Assert.Equal(0, ObjectManager.Instance.ItemCount(GameAssets.Get().chair));
            Assert.Equal(waiters, WaiterManager.Instance.waiters.Select(w => w.staffname));
            // (the unknown name is logged)
            Assert.Equal("Chaiz", world.Errors.Trim());
        }
    }

    [Fact]
    public void SavingNeedsANameAndAMissingFileIsReported()
    {
        using (var world = GameWorld.NewGame())
        {

            // No name yet: Save opens the dialog; an empty name writes nothing.
            world.Key(KeyCode.Escape);
            // With no name typed yet, Save in the escape menu opens the dialog; an empty name
            // there must leave no file matching *.save in the folder.
            world.Click(Windows + "/Escape/Save");
            Set(world, Windows + "/SaveDialog/FileName", "");
            world.Click(Windows + "/SaveDialog/Save");
            world.Seconds(1);
            Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*.save"));

            // Named in the dialog, then Save writes at once.
            world.Click(Windows + "/Escape/Save");
            Set(world, Windows + "/SaveDialog/FileName", "named");
            world.Click(Windows + "/SaveDialog/Save");
            world.Seconds(1);
            // The file just written is deleted, then Save is clicked with no dialog in between and
            // the file is back: the dialog's name is kept for later saves.
            File.Delete(SavePath("named"));
            world.Click(Windows + "/Escape/Save");
            Assert.True(File.Exists(SavePath("named")));
            world.Key(KeyCode.Escape);

            // A file gone since the list was shown: a message, and a new game instead.
            QuitToMenu(world);
            // The entry is picked while the file exists and the file is deleted before Load, so
            // the load asks for a file that is gone.
            world.Click("Canvas/MainMenu/LoadGame");
            world.Click("Canvas/Load/List/LoadButton(Clone)");
            File.Delete(SavePath("named"));
            world.Click("Canvas/Load/Load");
            world.Seconds(3);
            // The game still enters the Level scene as a new game with 1000 and shows a message
            // naming the save.
            Assert.Equal("Level", SceneManager.GetActiveScene().name);
            Assert.Equal("Save file not found: named", world.Text("Canvas/MessageBox/Message(Clone)/Text"));
            Assert.Equal(1000f, MoneyManager.Instance.money);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void AutosaveFollowsTheAutoSaveAndSaveFrequencySettings()
    {
        using (var world = new GameWorld())
        {
            world.Click("Canvas/MainMenu/Options");
            // Save frequency 1 is typed on the main menu's options: the autosave below shows up
            // after more than 50 and within 61 seconds of the file being removed.
            Set(world, "Canvas/Options/SaveFrequency", "1");
            world.StartNewGame();
            // Saving once names the game so the autosave has a file name; Escape then closes the
            // escape menu so time runs.
            SaveFromEscapeMenu(world, "auto");
            world.Key(KeyCode.Escape);
            // With the file deleted, only an autosave can bring it back.
            File.Delete(SavePath("auto"));

            world.Seconds(50);
            Assert.False(File.Exists(SavePath("auto")));
            world.Seconds(11);
            Assert.True(File.Exists(SavePath("auto")));

            // Off in the level's options: no more autosaves.
            world.Key(KeyCode.Escape);
            world.Click(Windows + "/Escape/Options");
            // AutoSave is switched off in the level's own options window; then 61 seconds, longer
            // than the interval seen above, pass without a file.
            Set(world, Windows + "/Options/AutoSave", false);
            File.Delete(SavePath("auto"));
            world.Seconds(61);
            Assert.False(File.Exists(SavePath("auto")));
            Assert.Equal("", world.Errors);
        }
    }

    // ---- A5 escape menu ----

    [Fact]
    public void EscapePausesAndQuitGoesBackToTheMenu()
    {
        using (var world = GameWorld.NewGame())
        {
            // Escape opens the window headed Escape, sets the time scale to 0 and locks the
            // camera; a second Escape restores both.
            world.Key(KeyCode.Escape);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(CameraControlls.Instance.lockCamera);
            Assert.Equal("Escape", world.Text(Windows + "/DragBar/Header"));

            world.Key(KeyCode.Escape);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(CameraControlls.Instance.lockCamera);

            QuitToMenu(world);
            // Quit returns to the two main menu scenes; Quit on the main menu sets
            // EngineHost.QuitRequested, which is checked here while the test process keeps
            // running.
            Assert.Equal(new[] { "PresistantScene", "MainMenu" }, new[] { SceneManager.GetSceneAt(0).name, SceneManager.GetSceneAt(1).name });
            world.Click("Canvas/MainMenu/Quit");
            Assert.True(EngineHost.QuitRequested);
            Assert.Equal("", world.Errors);
        }
    }

    [Fact]
    public void EscapeClosesAnOpenWindowFirstAndDialogsKeepThePause()
    {
        using (var world = GameWorld.NewGame())
        {
            // With a window open, Escape closes it instead of opening the escape menu: time keeps
            // running and no window is counted open.
            world.Click("Canvas/HUD/Management/Menu");
            world.Key(KeyCode.Escape);
            world.Seconds(1);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0, WindowManagerNew.Instance.windowsOpenCount);

            // The quit dialog hides the menu; cancelling it brings the menu back, still paused.
            world.Key(KeyCode.Escape);
            // Opening the quit dialog from the escape menu and cancelling it both keep the time
            // scale at 0; only Resume brings back 1.
            world.Click(Windows + "/Escape/Quit");
            world.Seconds(1);
            Assert.Equal(0f, Time.timeScale);
            world.Click(Windows + "/QuitWindow/Cancel");
            world.Seconds(1);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("Escape", world.Text(Windows + "/DragBar/Header"));
            world.Click(Windows + "/Escape/Resume");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- A6 options ----

    [Fact]
    public void OptionsAreStoredAndApplied()
    {
        using (var world = new GameWorld())
        {
            // Each Set acts through the control's own listener. Every GetInt default below differs
            // from the value expected, so a key that was never written fails its check.
            world.Click("Canvas/MainMenu/Options");
            Set(world, "Canvas/Options/Resolution", 0);
            Set(world, "Canvas/Options/VSync", false);
            Set(world, "Canvas/Options/FullScreen", false);
            Set(world, "Canvas/Options/EdgeScrolling", false);
            Set(world, "Canvas/Options/AutoSave", false);
            Set(world, "Canvas/Options/SaveFrequency", "5");

            // Entry 0 of the resolution dropdown must give a 1280 by 720 screen and be stored as
            // Resolution 0.
            Assert.Equal(new Vector2(1280, 720), new Vector2(Screen.width, Screen.height));
            Assert.Equal(0, PlayerPrefs.GetInt("Resolution", -1));
            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.Equal(0, PlayerPrefs.GetInt("Vsync", 1));
            Assert.False(Screen.fullScreen);
            Assert.Equal(0, PlayerPrefs.GetInt("FullScreen", 1));
            Assert.Equal(0, PlayerPrefs.GetInt("EdgeScrolling", 1));
            Assert.Equal(0, PlayerPrefs.GetInt("AutoSave", 1));
            Assert.Equal(5, PlayerPrefs.GetInt("SaveFrequency", 10));
            Assert.True(world.Find("Canvas/Options/Blocker").activeSelf);

            // Shadows and SSAO alone, then quality 0 turns both off and shows the hider.
            Set(world, "Canvas/Options/Shadows", false);
            Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
            Set(world, "Canvas/Options/Shadows", true);
            Set(world, "Canvas/Options/SSAO", false);
            Assert.Equal(0, PlayerPrefs.GetInt("SSAO", 1));
            // Quality 0 overrides the separate toggles: Shadows is stored as 0 although its toggle
            // was last on, and the QualityHider shows. Quality 2 stores SSAO as 1 although it was
            // switched off, with hard shadows only.
            Set(world, "Canvas/Options/Quality", 0);
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Equal(0, PlayerPrefs.GetInt("Shadows", 1));
            Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
            Assert.True(world.Find("Canvas/Options/QualityHider").activeSelf);
            Set(world, "Canvas/Options/Quality", 2);
            Assert.Equal(1, PlayerPrefs.GetInt("SSAO", 0));
            Assert.Equal(ShadowQuality.HardOnly, QualitySettings.shadows);

            // An empty frequency is skipped.
            Set(world, "Canvas/Options/SaveFrequency", "");
            Assert.Equal(5, PlayerPrefs.GetInt("SaveFrequency", 10));

            // The level's options show the stored values.
            world.StartNewGame();
            world.Key(KeyCode.Escape);
            world.Click(Windows + "/Escape/Options");
            Assert.False(world.Find(Windows + "/Options/VSync").GetComponent<Toggle>().isOn, "level VSync");
            Assert.Equal("5", world.Find(Windows + "/Options/SaveFrequency").GetComponent<InputField>().text);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- A7 key bindings ----

    [Fact]
    public void ANewKeyIsTheOneTheGameAnswersTo()
    {
        using (var world = new GameWorld())
        {
            world.Click("Canvas/MainMenu/Options");
            // Clicking a binding shows a dash while it waits; the next key pressed becomes the
            // binding and its label.
            world.Click("Canvas/Options/Keybindings/Up");
            Assert.Equal("-", world.Text("Canvas/Options/Keybindings/Up/Text"));
            world.Key(KeyCode.I);
            Assert.Equal("I", world.Text("Canvas/Options/Keybindings/Up/Text"));
            world.Click("Canvas/Options/Keybindings/Speed3");
            world.Key(KeyCode.Alpha9);

            world.StartNewGame();
            // The mouse is put at the screen centre, away from every edge, so edge scrolling
            // cannot move the camera during the key checks.
            EngineHost.SetMousePosition(new Vector3(960, 540, 0));
            world.Frames(1);
            Vector3 start = CameraControlls.Instance.newPosition;
            world.Hold(KeyCode.W, 1);
            Assert.Equal(start, CameraControlls.Instance.newPosition);
            world.Hold(KeyCode.I, 1);
            Assert.True(CameraControlls.Instance.newPosition.z > start.z + 9, "camera moved forward by I");
            // Speed3 was rebound to Alpha9: Alpha3 leaves the scale at 1 and Alpha9 gives 3.
            world.Key(KeyCode.Alpha3);
            Assert.Equal(1f, Time.timeScale);
            world.Key(KeyCode.Alpha9);
            Assert.Equal(3f, Time.timeScale);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- A9 camera ----

    [Fact]
    public void CameraMovesTurnsAndStaysStillWhileTheMenuIsOpen()
    {
        using (var world = GameWorld.NewGame())
        {
            Transform rig = CameraControlls.Instance.transform;
            EngineHost.SetMousePosition(new Vector3(960, 540, 0));

            // newPosition is the camera target; holding D for one second and waiting two more lets
            // the rig catch up, ending 10 units right to one decimal place.
            world.Frames(1);
            float x = CameraControlls.Instance.newPosition.x;
            world.Hold(KeyCode.D, 1);
            world.Seconds(2);
            Assert.Equal(x + 10, rig.position.x, 1);
            // E turns the rig to 90 degrees about y, compared in whole degrees; Q turns it back to
            // a 45-degree tilt with no turn.
            world.Hold(KeyCode.E, 1);
            Assert.Equal(90f, rig.rotation.eulerAngles.y, 0);
            world.Hold(KeyCode.Q, 1);
            Assert.True(rig.rotation == Quaternion.Euler(45, 0, 0), "turned back");

            // A right-drag of 200 pixels turns the view a quarter; a right click that does not move
            // does not count as turning.
            EngineHost.SetMouseButton(1, true);
            world.Frames(1);
            EngineHost.SetMousePosition(new Vector3(1160, 540, 0));
            world.Frames(1);
            EngineHost.SetMouseButton(1, false);
            world.Frames(1);
            Assert.True(CameraControlls.Instance.rotated);
            Assert.Equal(90f, rig.rotation.eulerAngles.y, 0);
            world.MouseClick(1);
            Assert.False(CameraControlls.Instance.rotated);

            // Edge scrolling: the mouse at the top border moves the view, unless switched off.
            Vector3 before = CameraControlls.Instance.newPosition;
            EngineHost.SetMousePosition(new Vector3(960, 1079, 0));
            world.Seconds(1);
            Assert.NotEqual(before, CameraControlls.Instance.newPosition);
            // EdgeScrolling is read from PlayerPrefs during play, so setting it to 0 stops edge
            // scrolling without opening the options.
            PlayerPrefs.SetInt("EdgeScrolling", 0);
            before = CameraControlls.Instance.newPosition;
            world.Seconds(1);
            Assert.Equal(before, CameraControlls.Instance.newPosition);
            EngineHost.SetMousePosition(new Vector3(960, 540, 0));

            // Locked while the escape menu is open.
            world.Key(KeyCode.Escape);
            // With the escape menu open, holding D for a second leaves the target where edge
            // scrolling last left it.
            world.Hold(KeyCode.D, 1);
            Assert.Equal(before, CameraControlls.Instance.newPosition);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- A10 speed ----

    [Fact]
    public void SpeedKeysAndPauseSetTheTimeScale()
    {
        using (var world = GameWorld.NewGame())
        {
            // Space pauses and remembers the speed: from 2 it goes to 0, Clock.totalTime stands
            // still for two seconds, and a second Space returns to 2.
            world.Key(KeyCode.Alpha2);
            Assert.Equal(2f, Time.timeScale);
            world.Key(KeyCode.Space);
            Assert.Equal(0f, Time.timeScale);
            float day = Clock.Instance.totalTime;
            world.Seconds(2);
            Assert.Equal(day, Clock.Instance.totalTime);
            world.Key(KeyCode.Space);
            Assert.Equal(2f, Time.timeScale);
            world.Key(KeyCode.Space);
            // A speed key pressed while paused sets that speed directly.
            world.Key(KeyCode.Alpha3);
            Assert.Equal(3f, Time.timeScale);
            world.Click("Canvas/HUD/Speed/Speed1");
            Assert.Equal(1f, Time.timeScale);
            world.Click("Canvas/HUD/Speed/Pause");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- A11 floors ----

    [Fact]
    public void FloorKeysChangeTheShownFloorAndTheMouseFloor()
    {
        using (var world = GameWorld.NewGame())
        {
            // The mouse stays over cell (12, 12) so MouseWorldPosition has a cell below it; after
            // PageUp its height equals one heightInterval.
            world.MouseOverCell(12, 12);
            world.Key(KeyCode.PageUp);
            world.Frames(1);
            Assert.Equal(1, Grid.Instance.currentLayer);
            Assert.Equal(Grid.Instance.heightInterval, Grid.Instance.MouseWorldPosition.y, 3);

            // From the upper floor a step up only shows the roof; down twice is back on the ground.
            world.Click("Canvas/HUD/Build/FloorUp");
            Assert.Equal(1, Grid.Instance.currentLayer);
            world.Key(KeyCode.PageDown);
            world.Key(KeyCode.PageDown);
            world.Frames(1);
            Assert.Equal(0, Grid.Instance.currentLayer);
            Assert.Equal(0f, Grid.Instance.MouseWorldPosition.y, 3);
            world.Click("Canvas/HUD/Build/FloorDown");
            Assert.Equal(0, Grid.Instance.currentLayer);
            Assert.Equal("", world.Errors);
        }
    }

    // ---- A12 debug panel ----

    [Fact]
    public void DebugPanelOpensWithF11AndReturn()
    {
        using (var world = GameWorld.NewGame())
        {
            // F11 alone does not open the RecordOptions panel; with Return held down through the
            // F11 press it does, and Return is released after.
            world.Key(KeyCode.F11);
            Assert.False(RecordOptions.Instance.recordOptions.activeInHierarchy);
            EngineHost.SetKey(KeyCode.Return, true);
            world.Key(KeyCode.F11);
            EngineHost.SetKey(KeyCode.Return, false);
            string panel = Windows + "/RecordOptions";
            Assert.True(world.Find(panel).activeInHierarchy);

            // AddMoney takes the starting 1000 to 2000; BuyAllLand is checked on cell (0, 0, 0).
            world.Click(panel + "/AddMoney");
            Assert.Equal(2000f, MoneyManager.Instance.money);
            world.Click(panel + "/BuyAllLand");
            Assert.True(Grid.Instance.GetCell(0, 0, 0).landOwned);
            world.Click(panel + "/UnlockAll");
            Assert.Equal(1000, RecordOptions.Instance.progression.maxProfit);
            world.Click(panel + "/SpawnSeagul");
            Assert.Single(Object.FindObjectsOfType<StartingSeagul>());

            // ShowWorldUI clears or sets the UI layer's bit in the camera's culling mask; the AND
            // with 1 shifted by that layer's index isolates the bit.
            Set(world, panel + "/ShowWorldUI", false);
            Assert.Equal(0, CameraControlls.Instance.cam.cullingMask & (1 << LayerMask.NameToLayer("UI")));
            Set(world, panel + "/ShowWorldUI", true);
            Assert.NotEqual(0, CameraControlls.Instance.cam.cullingMask & (1 << LayerMask.NameToLayer("UI")));

            // A pan speed slider value of 2 gives a panSpeed of 10, and the DebugCamera toggle
            // raises it to 20.
            Set(world, panel + "/PanSpeed", 2f);
            Assert.Equal(10f, CameraControlls.Instance.panSpeed);
            Set(world, panel + "/DebugCamera", true);
            Assert.Equal(20f, CameraControlls.Instance.panSpeed);
            Assert.Equal("", world.Errors);
        }
    }
}
