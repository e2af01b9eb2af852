/// <summary>
/// Three wall texture kinds, Inside, Outside and Mixed, numbered 0 to 2.
/// </summary>
public enum WallTextureType
{
    Inside,
    Outside,
    Mixed
}
