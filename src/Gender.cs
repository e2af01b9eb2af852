/// <summary>
/// GenderSelector picks 0 or 1 at random.
/// </summary>
public enum Gender
{
    Men = 0,
    Woman = 1
}
