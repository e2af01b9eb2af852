using UnityEngine;
using RennoTo;

/// <summary>
/// A waiter's context menu: one PriorityButton per duty block, in the order of the waiter's
/// priorities, and the fire button.
/// </summary>
public class StaffContext : RennoTo.ContextMenu
{
    public PriorityButton[] priorityButtons;

    CMData_StaffMember staffData;

    protected override void Start()
    {
        base.Start();
        contextDataType = typeof(CMData_StaffMember);
    }

    protected override void Open(ContextMenuData data)
    {
        staffData = (CMData_StaffMember)data;

        GetComponent<WindowName>().windowName = staffData.waiter.staffname;

        for (int i = 0; i < priorityButtons.Length; i++)
        {
            priorityButtons[i].Init(staffData.waiter.priorities[i]);
        }
    }

    protected override void Refresh(ContextMenuData data)
    {
    }

    void Update()
    {
        // A PriorityButton only changes its own value; the waiter takes it from here.
        for (int i = 0; i < priorityButtons.Length; i++)
        {
            staffData.waiter.priorities[i] = priorityButtons[i].currentPriority;
        }
    }

    /// <summary>
    /// The fire button's click: the waiter is fired and its menu closes.
    /// </summary>
    public void Fire()
    {
        staffData.waiter.FireStaffMember();
        Singleton<WindowManagerNew>.Instance.CloseWindow(gameObject);
    }
}
