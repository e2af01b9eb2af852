/// <summary>
/// Message kinds: Info, Warning and Tought.
/// </summary>
public enum MessageType
{
    Info,
    Warning,
    Tought
}
