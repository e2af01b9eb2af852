/// <summary>
/// Plate.PlateStateToCarrieableItemType maps a state to state + 9, so Dirty to BurgerBread line up with
/// CarrieableItemType.Plate (11 to 15); Food maps to 100 + dish instead.
/// </summary>
public enum PlateState
{
    None = 0,
    Food = 1,
    Dirty = 2,
    Dough = 3,
    Empty = 4,
    RawPizza = 5,
    BurgerBread = 6
}
