/// <summary>
/// Waiter.UpdateState takes the highest value from 3 down, skipping None; Disallowed (4) is never
/// taken. PriorityButton steps through Low to Disallowed.
/// </summary>
public enum Priotity
{
    None = 0,
    Low = 1,
    Normal = 2,
    High = 3,
    Disallowed = 4
}
