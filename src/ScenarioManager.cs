/*
 * Sets up the current scenario in a loaded level, tracks its challenges and saves its progress.
 * Either Start or Load (when restoring a save) sets the scenario up once. LoadScenario
 * instantiates the prefabs, marks grid cells from physics overlaps and initializes the challenges,
 * and the sandbox scenario is used when none is set. LateUpdate polls challenges, records
 * completions in PlayerPrefs and reopens the window.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenarioManager : Singleton<ScenarioManager>, ISaveable
{
    public ScenarioBase[] allScenarios;
    public ScenarioBase currentScenario;
    public ScenarioWindow scenarioWindow;
    public Window ScenarioWindowBase;
    public TimeScaleManager timeScaleManager;
    public ObjectPlacer objectPlacer;
    public ScenarioBase sandboxScenario;
    public LayerMask startingAreaMask;
    public LayerMask buyableLandMask;
    public LayerMask mapMask;
    public GuestSpawner guestSpawner;
    public Transform exit;
    public GameObject goalButton;
    public StorageManager storageManager;
    public GameObject floor;
    bool lost;
    bool scenarioFinished;
    bool openedWindow;
    List<ChallangeState> challangeStates = new List<ChallangeState>();
    bool loaded;
    public SoundDef victory;

    void Start()
    {
        // Load sets loaded and initializes on its own, so Start skips initialization to avoid
        // setting the scenario up twice.
        if(!loaded)
            InitializeScenario();

        if(currentScenario != null)
        {
            ScenarioWindowBase.Open();
        }

    }

    public bool GetChallangeComplete(int index)
    {
        // This reads the recorded state that LateUpdate sets, not the challenge's live GetState.
        return currentScenario.challanges[index].state == ChallangeState.Completed;
    }

    void InitializeScenario()
    {
        ScenarioWindowBase.Init();
        // With no scenario, the sandbox scenario is loaded, and the goal button and scenario
        // window are removed.
        if (currentScenario == null)
        {
            LoadScenario(sandboxScenario);
            Destroy(goalButton);
            ScenarioWindowBase.Close();
            ScenarioWindowBase.gameObject.SetActive(false);
        }
        else
        {
            LoadScenario(currentScenario);
            scenarioWindow.InitializeChallanges(currentScenario.challanges);
            // States are restored after LoadScenario because its Initialize call clears the
            // challenge list; they are matched by index, so the saved order must match the
            // scenario's challenge order.
            if (loaded)
            {
                for (int i = 0; i < currentScenario.challanges.Count; i++)
                {
                    currentScenario.challanges[i].state = challangeStates[i];
                }
            }
        }
    }    

    void LateUpdate()
    {
        if (currentScenario == null)
            return;

        ScenarioWindowBase.UpdateDragBar();

        // The window is opened once, on the first frame that has a scenario.
        if (!openedWindow)
        {
            OpenScenarioWindow();
            openedWindow = true;
        }

        for (int i = 0; i < currentScenario.challanges.Count; i++)
        {
            // The stored-state check makes each completion fire once; e.g. for a scenario asset
            // named Lake, challenge 2 sets PlayerPrefs key Lake2 to 1, reopens the window and
            // plays the victory sound.
            if(currentScenario.challanges[i].GetState() == ChallangeState.Completed && currentScenario.challanges[i].state != ChallangeState.Completed)
            {
                currentScenario.challanges[i].state = ChallangeState.Completed;
                PlayerPrefs.SetInt(currentScenario.name + i, 1);
                OpenScenarioWindow();
                Singleton<Audio>.Instance.Play(victory, false);
            }

            // A failure is copied each frame it is reported, with no sound or window.
            if (currentScenario.challanges[i].GetState() == ChallangeState.Failed )
            {
                 currentScenario.challanges[i].state = ChallangeState.Failed;
            }
        }
    }

    public void OpenScenarioWindow()
    {
        if(!scenarioWindow.gameObject.activeInHierarchy)
        {
            ScenarioWindowBase.Open();
        }
    }

    void LoadScenario (ScenarioBase scenario)
    {
        Grid grid = Grid.Instance;
        // A saved game keeps its own money, and a budget of 1 or less leaves the current amount
        // unchanged.
        if(scenario.starterBudget > 1 && !loaded)
        {
            Singleton<MoneyManager>.Instance.money = scenario.starterBudget;
        }

        if(scenario.startingAreaPrefab != null)
        {
            Instantiate(scenario.startingAreaPrefab, Vector3.zero, Quaternion.identity);
        }

        if(scenario.mapPrefab != null)
        {
            GameObject mapObject = Instantiate(scenario.mapPrefab, Vector3.zero, Quaternion.identity);
            ScenarioMap map = mapObject.GetComponent<ScenarioMap>();

            if(map != null)
            {
                if (map.guestSpawnPoint != null)
                    guestSpawner.transform.position = map.guestSpawnPoint.position;

                if (map.guestDespawnPoint != null)
                    exit.position = map.guestDespawnPoint.position;

                if (map.cameraStartPosition != null && !loaded)
                    Singleton<CameraControlls>.Instance.SetTransfrom(map.cameraStartPosition.position, map.cameraStartPosition.rotation);

                if (map.DisableFloor)
                    floor.SetActive(false);

                Singleton<StorageManager>.Instance.DeliveryTruckSpawner = map.mainRoad;
            }
        }

        for (int x = 0; x < grid.gridSizeX; x++)
        {
            for (int y = 0; y < grid.gridSizeY; y++)
            {
                GridCell cell = grid.GetCell(new Vector2Int(x, y), 0);

                // Each ground cell is tested with a box one cell wide, e.g. cellSize 2 gives a
                // 2×2×2 box at the cell centre; a hit on a mask sets that flag, and the three
                // tests are independent.
                if (Physics.OverlapBox(cell.worldPosition, grid.cellSize/2f * Vector3.one, Quaternion.identity, startingAreaMask).Length != 0)
                {
                    cell.landOwned = true;
                }
                if (Physics.OverlapBox(cell.worldPosition, grid.cellSize / 2f * Vector3.one, Quaternion.identity, buyableLandMask).Length != 0)
                {
                    cell.landBuyable = true;
                }

                if (Physics.OverlapBox(cell.worldPosition, grid.cellSize / 2f * Vector3.one, Quaternion.identity, mapMask).Length != 0)
                {
                    cell.occupied = true;
                }
            }
        }

        // The scenario's starting objects are not placed for saved games, but Initialize still
        // runs to rebuild the challenges.
        if(!loaded)
            scenario.InitializeMap(objectPlacer);

        scenario.Initialize();
    }

    public void ReloadLevel()
    {
        // A reload starts a new level with the same scenario and no save file.
        GameManager.Instance.LoadScene(true, "", currentScenario);
    }

    public void ConinueScenario()
    {
        ScenarioWindowBase.Close();
        Singleton<MenuWindow>.Instance.ResetMenuButtons();
        Singleton<ItemWindow>.Instance.ResetWindow();
    }

    public void Save(GameDataWriter writer)
    {
        // The format is a bool for whether a scenario is set, then its name, the challenge count
        // and each state as an int; Load reads them in the same order.
        writer.Write(currentScenario != null);

        if (currentScenario != null)
        {
            writer.Write(currentScenario.name);
            writer.Write(currentScenario.challanges.Count);
            for (int i = 0; i < currentScenario.challanges.Count; i++)
            {
                writer.Write((int)currentScenario.challanges[i].state);
            }
        }
    }

    public void Load(GameDataReader reader)
    {
        loaded = true;

        if (reader.ReadBool())
        {
            string name = reader.ReadString();

            // The name is matched against allScenarios, and with no match currentScenario keeps
            // its previous value.
            for (int i = 0; i < allScenarios.Length; i++)
            {
                if(allScenarios[i].name == name)
                {
                    currentScenario = allScenarios[i];
                }
            }

            int challangeCount = reader.ReadInt();
            for (int i = 0; i < challangeCount; i++)
            {
                challangeStates.Add((ChallangeState)reader.ReadInt());
            }
        }

        // Because loaded is already set, LoadScenario skips the budget, the camera placement and
        // InitializeMap.
        InitializeScenario();
    }
}
