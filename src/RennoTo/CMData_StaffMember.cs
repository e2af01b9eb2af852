namespace RennoTo
{
    /// <summary>
    /// Context menu data of a staff member: its duty blocks, in the order of the waiter's
    /// priorities (0 Serving, 1 Cooking, 2 DishWashing, 3 Cleaning, 4 Reseaching), and the waiter
    /// the menu sets them for.
    /// </summary>
    public class CMData_StaffMember : ContextMenuData
    {
        public BehaviourBlock[] blocks;
        public Waiter waiter;
    }
}
