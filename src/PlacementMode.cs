/// <summary>
/// ObjectManager.SetPlacementMode(int) takes these values as ints from the UI.
/// </summary>
public enum PlacementMode
{
    None,
    Normal,
    Item,
    ItemMoving,
    Edit,
    Wall,
    Door,
    Window,
    Painting,
    LandBuying
}
