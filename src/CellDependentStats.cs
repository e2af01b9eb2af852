/// <summary>
/// Plain data holder for a cell's decoration and hygiene values.
/// </summary>
public class CellDependentStats
{
    public float Decoration;
    public float Hygene;
}
