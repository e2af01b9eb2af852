/// <summary>
/// What a paint is applied to: a floor or a wall.
/// </summary>
public enum PaintType
{
    Floor,
    Wall
}
