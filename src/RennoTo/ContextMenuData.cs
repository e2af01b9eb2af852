/*
 * Namespace holding the context-menu data base type.
 */
namespace RennoTo
{
    /// <summary>
    /// Empty base class for data passed to a context menu.
    /// </summary>
    public class ContextMenuData
    {
    }
}
