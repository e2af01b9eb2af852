/// <summary>
/// SeatManager makes one list per value, 0 to 2.
/// </summary>
public enum SeatState
{
    Empty = 0,
    Occupied = 1,
    Dirty = 2
}
