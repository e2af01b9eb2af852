/*
 * Base behaviour for hired staff: idle by default, asking for work only while idle, and able to be
 * fired. Subclasses supply UpdateState, whose orders are submitted each time an idle staff member
 * searches, after searchOrder subscribers are notified. Firing charges one wage and gives the
 * staff member a GetFired errand toward the restaurant exit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using RootMotion.FinalIK;

public abstract class StaffMember : AIBase
{
    public GameObject broom;
    protected Interaction idleState = new Idle();

    public bool fired { get; private set; }
    public event System.Action searchOrder;
    public bool OnJob;

    public string staffname { get; protected set; }

    protected bool waitingToLeave;

    protected abstract Order[] UpdateState();

    /// <summary>
    /// Compares against the same Idle instance that Start sets as the default behaviour, so only
    /// that object counts as idle.
    /// </summary>
    public bool isIdle { get { return currentActivity == idleState; } }

    protected override void Awake()
    {
        OnJob = true;
        base.Awake();

        staffname = NameGenerator.GetFirstName();
    }

    protected override void Start()
    {
        defaultBehaviour = idleState;
        broom.SetActive(false);
        base.Start();
    }

    /// <summary>
    /// WaiterManager calls this for one staff member per frame, and busy staff are skipped.
    /// </summary>
    public void UpdateStaffMemberOrder()
    {
        if (currentActivity == idleState)
        {
            // Search for orders
            GetOrder();
        }
    }

    public bool FireStaffMember()
    {
        // The fired flag means the wage is charged only on the first call, even if the exit test
        // fails and the call is repeated.
        if (!fired)
        {
            Singleton<MoneyManager>.Instance.SpendMoneyNoCheck(transform.position, Restaurant.Instance.staffCost, MoneyType.StaffWages);
        }

        fired = true;
        var getFired = new GetFired(Restaurant.Instance.exit);
        // When the test fails, nothing is cancelled and the staff member stays in the lists, but
        // fired stays true.
        if (getFired.Test(this))
        {
            CancelActivity();

            if (searchOrder != null)
                searchOrder.Invoke();

            SetState(getFired);
            Singleton<ObjectManager>.Instance.RemoveStaffMemeber(gameObject.GetInstanceID());
            WaiterManager.Instance.waiters.Remove(this);
            return true;
        }

        // return the fire attempt success
        return false;
    }

    void LeaveRestaurant()
    {
        var exitRestaurant = new StaffLeave(Restaurant.Instance.exit);

        CancelActivity();

        // Leave the restaurant
        SetState(exitRestaurant);
    }

    void GetOrder()
    {
        // Let staff member request new orders
        if (searchOrder != null)
            searchOrder.Invoke();

        SubmitOrders(UpdateState());
    }
}
