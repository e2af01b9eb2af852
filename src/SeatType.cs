/// <summary>
/// Two seat kinds: RegularSeat (0) and BarSeat (1).
/// </summary>
public enum SeatType
{
    RegularSeat,
    BarSeat
}
