/// <summary>
/// The names are the PlayerPrefs keys of the key bindings.
/// </summary>
public enum Keys
{
    Up,
    Left,
    Down,
    Right,
    RotateCameraLeft,
    RotateCameraRight,
    RotateItem,
    Speed1,
    Speed2,
    Speed3,
    Pause,
    FloorUp,
    FloorDown,
    Delete
}
