/// <summary>
/// Kinds of things that can be interacted with, starting with None.
/// </summary>
public enum InteractableType
{
    None,
    Waiter,
    Mixer,
    Oven,
    Cabinet,
    Guest,
    GuestSitting
}
