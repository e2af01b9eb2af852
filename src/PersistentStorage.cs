using System.IO;
using UnityEngine;

/// <summary>
/// Writes the level to a save file under Application.persistentDataPath and reads it back. A file
/// starts with the save version, followed by every saved part in the order of GetSaveables, then
/// the date (day, month, time into the day).
/// </summary>
public class PersistentStorage : Singleton<PersistentStorage>
{
    /// <summary>
    /// The version written into new files. Version 9 is the newest one the Load methods read
    /// (MoneyManager reads the loan only for versions above 8, ObjectManager colour data only for
    /// versions above 7).
    /// </summary>
    const int saveVersion = 9;

    /// <summary>
    /// Save files are named after the game, plus this extension.
    /// </summary>
    public const string fileExtension = ".save";

    // Empty until the game is loaded from a file or named in the save dialog.
    string fileName = "";
    float timeSinceAutoSave;
    // Set by Load when the file is missing; reported on the first Update, once the message box
    // has started.
    string missingFile;

    /// <summary>
    /// Returns false, without writing, when the game has no file name yet.
    /// </summary>
    public bool Save()
    {
        if (string.IsNullOrEmpty(fileName))
            return false;

        using (BinaryWriter writer = new BinaryWriter(File.Open(GetPath(fileName), FileMode.Create)))
        {
            GameDataWriter dataWriter = new GameDataWriter(writer);
            dataWriter.Write(saveVersion);

            ISaveable[] saveables = GetSaveables();
            for (int i = 0; i < saveables.Length; i++)
            {
                saveables[i].Save(dataWriter);
            }

            // The date has no saveable part of its own, so it follows the parts.
            Clock clock = Singleton<Clock>.Instance;
            dataWriter.Write(clock.day);
            dataWriter.Write(clock.month);
            dataWriter.Write(clock.totalTime);
        }

        timeSinceAutoSave = 0;
        return true;
    }

    /// <summary>
    /// Names the game and saves it; used by the save dialog.
    /// </summary>
    public void SaveAs(string fileName)
    {
        this.fileName = fileName;
        Save();
    }

    /// <summary>
    /// Later saves go to the same file. A missing file is reported in the message box and the
    /// level starts as a new game.
    /// </summary>
    public void Load(string fileName)
    {
        this.fileName = fileName;
        if (!File.Exists(GetPath(fileName)))
        {
            missingFile = fileName;
            return;
        }

        using (BinaryReader reader = new BinaryReader(File.Open(GetPath(fileName), FileMode.Open)))
        {
            Load(new GameDataReader(reader), false);
        }
    }

    /// <summary>
    /// Builds a scenario's starting level from a file in the save format. The scenario's own part
    /// is not read, so ScenarioManager starts the scenario as a new game.
    /// </summary>
    public void LoadScenario(TextAsset scenario)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(scenario.bytes)))
        {
            Load(new GameDataReader(reader), true);
        }
    }

    void Load(GameDataReader reader, bool skipScenario)
    {
        reader.version = reader.ReadInt();

        ISaveable[] saveables = GetSaveables();
        // ScenarioManager is last in the list, so leaving it out ends the read there.
        int count = skipScenario ? saveables.Length - 1 : saveables.Length;
        for (int i = 0; i < count; i++)
        {
            saveables[i].Load(reader);
        }

        if (!skipScenario)
        {
            Clock clock = Singleton<Clock>.Instance;
            clock.day = reader.ReadInt();
            clock.month = reader.ReadInt();
            clock.totalTime = reader.ReadFloat();
        }
    }

    /// <summary>
    /// Save and load order. Each part relies on the ones before it when loading:
    /// the grid's inside cells come before the walls (loading cells that are already inside
    /// would add their floor twice); the wall paint records before the walls (adding a wall
    /// creates a record, and WallPainter.Load adds its records with Add); the objects before
    /// everything that keeps lists of them (kitchen, storage, seats, waiters); the menu and the
    /// seats with their plates before the guests that sit and eat at them; money after the
    /// parts that spend money while loading and after the waiters it counts; the scenario last,
    /// because its Load starts the scenario.
    /// </summary>
    ISaveable[] GetSaveables()
    {
        return new ISaveable[]
        {
            Singleton<Grid>.Instance,
            Singleton<WallPainter>.Instance,
            Singleton<Grid>.Instance.GetComponent<WallPlacer>(),
            Singleton<ObjectManager>.Instance,
            Singleton<KitchenManager>.Instance,
            Singleton<StorageManager>.Instance,
            Singleton<Menu>.Instance,
            Singleton<SeatManager>.Instance,
            Singleton<GuestManager>.Instance,
            Singleton<GuestSpawner>.Instance,
            Singleton<HygeneManager>.Instance,
            Singleton<ResearchWindow>.Instance,
            Singleton<WaiterManager>.Instance,
            Singleton<Restaurant>.Instance,
            Singleton<MoneyManager>.Instance,
            Singleton<ScenarioManager>.Instance
        };
    }

    static string GetPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName + fileExtension);
    }

    /// <summary>
    /// Autosaves every SaveFrequency minutes of real time while AutoSave is on (both as
    /// OptionsMenu stores them). A game without a file name is not autosaved. Also reports a
    /// missing file that Load met.
    /// </summary>
    void Update()
    {
        if (missingFile != null)
        {
            Singleton<RennoTo.MessageBox>.Instance.ShowMessage("Save file not found: " + missingFile, MessageType.Warning);
            missingFile = null;
        }

        if (PlayerPrefs.GetInt("AutoSave", 1) != 1)
        {
            timeSinceAutoSave = 0;
            return;
        }

        timeSinceAutoSave += Time.unscaledDeltaTime;
        if (timeSinceAutoSave >= PlayerPrefs.GetInt("SaveFrequency", 10) * 60f)
        {
            timeSinceAutoSave = 0;
            Save();
        }
    }
}
