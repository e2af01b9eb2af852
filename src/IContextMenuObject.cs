/// <summary>
/// An object that opens a context menu when clicked; the data is what the menu shows.
/// </summary>
public interface IContextMenuObject
{
    RennoTo.ContextMenuData GetContextMenuData();
}
