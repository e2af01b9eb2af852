/// <summary>
/// Same order as StorageManager.utillityOrder (0 glass, 1 plate, 2 pan, 3 wine glass) and the
/// MenuWindow.uttilities images.
/// </summary>
public enum UtillityType
{
    Glass = 0,
    Plate = 1,
    Pan = 2,
    WineGlass = 3
}
