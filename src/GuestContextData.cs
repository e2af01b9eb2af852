/*
 * Context-menu payload carrying a guest's name and list of thoughts.
 */
using RennoTo;

public class GuestContextData : ContextMenuData
{
    public string name;
    public string[] toughts;


}
