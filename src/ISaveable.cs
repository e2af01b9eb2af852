/// <summary>
/// State written to and read back from a save file; Load must read in the order Save writes.
/// </summary>
public interface ISaveable
{
    void Save(GameDataWriter writer);
    void Load(GameDataReader reader);
}
