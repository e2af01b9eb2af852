/*
 * Interaction wraps the abstract IsValid, Initialisation, Execution and Cancelation steps inside
 * Init, Test, Execute and Cancel. Each wrapper catches exceptions, logs the stack trace and raises
 * Finished, so an owning Order completes instead of hanging. preCarrieableItemType restricts which
 * carried item allows the interaction. The Initialized, Canceled and Finished events are what
 * Order subscribes to.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void StaffAction(AIBase staffMember);
public abstract class Interaction : Activity
{
    public CarrieableItemType postCarrieableItemType { get; protected set; }
    /// <summary>
    /// An empty set means any carried item type is accepted.
    /// </summary>
    public HashSet<CarrieableItemType> preCarrieableItemType = new HashSet<CarrieableItemType>();
    public bool requireExcplicitRequest { get; protected set; }
    public bool repeatable { get; protected set; }

    public event StaffAction Initialized;
    public event StaffAction Canceled;
    public event System.Action Finished;

    protected AIBase staffMember;

    private bool canceled;
    public bool finished { get; private set; }

    /// <summary>
    /// staffMember is stored before Test, so Initialisation can use it. Initialized is raised only
    /// after both checks succeed.
    /// </summary>
    public override bool Init(AIBase staffMember)
    {
        this.staffMember = staffMember;
        try
        {
            if (!Test(staffMember))
                return false;
            if (!Initialisation())
                return false;
            if(Initialized != null)
                Initialized(staffMember);
            return true;
        }
        catch(System.Exception e)
        {
            Debug.LogError(e.StackTrace);
            Finished?.Invoke();
            return false;
        }
    }

    public override ExecutionStatus Execute()
    {
        // Once Cancel has run, Execution is never called again.
        if (canceled)
            return ExecutionStatus.Canceled;
        try
        {
            ExecutionStatus test = Execution();
            // Updated on every call, so it reflects only the latest status.
            finished = (test == ExecutionStatus.Finished);

            if (finished && Finished != null)
                Finished();

            return test;
        }
        catch(System.Exception e)
        {
            Debug.LogError(e.StackTrace);
            if (GetType() == typeof(GetPlate))
            {
                Debug.LogError(((GetPlate)this).holder == null);
            }
            Finished?.Invoke();
            return ExecutionStatus.Canceled;
        }
    }

    /// <summary>
    /// Canceled is raised before Cancelation, so Order.QueueOrder releases the order first.
    /// </summary>
    public override void Cancel()
    {
        canceled = true;
        try
        {
            if (Canceled != null)
                Canceled(staffMember);
            Cancelation();
        }
        catch(System.Exception e)
        {
            Finished?.Invoke();
            Debug.LogError(e.StackTrace);
        }
    }

    public bool Test(AIBase staffMember, bool ignoreState = false)
    {
        try
        {
            // ignoreState skips the carried item check and tests only IsValid.
            if (!ignoreState && preCarrieableItemType.Count != 0 && !preCarrieableItemType.Contains(staffMember.plateCarrier.type))
            {
                return false;
            }
            return IsValid(staffMember);
        }
        catch(System.Exception e)
        {
            Debug.LogError(e.StackTrace);
            Finished?.Invoke();
            return false;
        }
    }

    /// <summary>
    /// Shallow copy: the preCarrieableItemType set is shared with the original, and handlers
    /// already subscribed are carried over. Handlers added to the copy later do not reach the
    /// original.
    /// </summary>
    public virtual Interaction Copy()
    {
        return (Interaction)this.MemberwiseClone();
    }

    protected abstract bool IsValid(AIBase staffMember);
    protected abstract bool Initialisation();
    protected abstract ExecutionStatus Execution();
    protected abstract void Cancelation();
}
