public enum SeatType
{
    RegularSeat,
    TableSeat,
    BarSeat
}
