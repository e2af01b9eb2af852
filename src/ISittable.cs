/// <summary>
/// Something a guest can occupy (a seat, a slot machine, a toilet).
/// </summary>
public interface ISittable
{
    /// <summary> Returns false when the guest cannot leave it (a locked seat). </summary>
    bool Leave(Guest guest);
}
