/*
 * Drives a character through a queue of Activity objects, one at a time. Each Update runs the
 * current activity, and once it stops returning InProcess, the head of the OrderQueue is dequeued
 * and UpdateOrder picks the next activity. UpdateOrder discards queued Interactions whose Test
 * fails and raises searchingOrder when the queue is empty, so listeners can submit orders. When
 * nothing is available it falls back to defaultBehaviour. The Animator "Blend" parameter follows
 * the Agent's speedMultiplier and arrival state.
 */
using UnityEngine;

[RequireComponent(typeof(Agent))]
[RequireComponent(typeof(Animator))]
public class AIBase : MonoBehaviour
{
    public Agent agent;
    public Animator anim;
    public PlateCarrier plateCarrier;
    public OrderQueue orderQueue;

    public Activity currentActivity { get; protected set; }
    /// <summary>
    /// Runs whenever no queued activity is available. SetState and CancelActivity never cancel it,
    /// and its Execute result is ignored, so it only ends when a queued activity replaces it. It is
    /// protected and not assigned here, so derived classes must assign it before Start.
    /// </summary>
    protected Activity defaultBehaviour;

    /// <summary>
    /// Raised by UpdateOrder only when the queue yields nothing. Handlers can call SubmitOrders,
    /// and the queue is then read a second time.
    /// </summary>
    public event System.Action searchingOrder;
    
    protected virtual void Awake()
    {
        agent = GetComponent<Agent>();
        anim = GetComponent<Animator>();
        // The OrderQueue constructor subscribes to OrderManager.Refresh, so the OrderManager
        // singleton must exist before Awake runs.
        orderQueue = new OrderQueue(this);
        plateCarrier = GetComponent<PlateCarrier>();
    }

    protected virtual void Start()
    {
        // UpdateOrder may already have set a queued activity or the default, so the check below
        // avoids initialising defaultBehaviour twice.
        UpdateOrder();
        if (defaultBehaviour != null && currentActivity == null)
            SetState(defaultBehaviour);
    }

    protected virtual void Update()
    {
        // At full speed or when stopped, Blend snaps to 1 (walking) or 0 (arrived). In between,
        // for example while Idle ramps the multiplier down to 0.4, Blend follows the multiplier.
        if (agent.speedMultiplier >= 0.99f || agent.HasReachedDestination)
        {
            anim.SetFloat("Blend", agent.HasReachedDestination? 0 : 1);
        }
        else
        {
            anim.SetFloat("Blend", agent.speedMultiplier);

        }
        // Only Idle and WaitForFood may leave the agent slowed. Any other activity restores full
        // speed, so a slowdown ramp from Idle does not carry over.
        if (currentActivity != null && currentActivity.GetType() != typeof(Idle) && currentActivity.GetType() != typeof(WaitForFood))
            agent.speedMultiplier = 1;
        

        if (currentActivity == null)
        {
            UpdateOrder();
            return;
        }

        // The default behaviour is polled every frame, but UpdateOrder also runs every frame, so a
        // newly queued order takes over on the next frame.
        if (currentActivity == defaultBehaviour)
        {
            currentActivity?.Execute();
            UpdateOrder();
            return;
        }
        if (defaultBehaviour != null && defaultBehaviour.GetType() == typeof(Idle))
            anim.SetBool("IsIdle", false);

        // A Finished and a Canceled status are treated the same: the queue head is dropped and the
        // next activity is chosen.
        if (currentActivity.Execute() != ExecutionStatus.InProcess)
        {
            orderQueue.DequeueOrder();
            currentActivity = null;

            UpdateOrder();

            if (defaultBehaviour != null && currentActivity == null && defaultBehaviour.Init(this))
            {
                currentActivity = defaultBehaviour;
            }
        }
    }

    /// <summary>
    /// Does nothing for the default behaviour, for no activity, or for GetFired, so a staff member
    /// being fired cannot be diverted.
    /// </summary>
    public void CancelActivity()
    {
        if (currentActivity == defaultBehaviour || currentActivity == null || currentActivity.GetType() == typeof(GetFired))
            return;


        currentActivity.Cancel();
        currentActivity = null;
        orderQueue.DequeueOrder();
        UpdateOrder();
    }

    /// <summary>
    /// Each order is enqueued, and TakeOnOrder assigns it to this AI. If another AI held the order,
    /// that AI's activity is cancelled.
    /// </summary>
    public void SubmitOrders(Order[] orders)
    {
        if (orders != null)
        {
            for (int i = 0; i < orders.Length; i++)
            {
                orderQueue.EnqueueOrder(orders[i], this);
            }
        }
    }

    /// <summary>
    /// The previous non-default activity is cancelled before the new one is tried. If Init returns
    /// false, currentActivity keeps its old reference.
    /// </summary>
    protected void SetState(Activity activity)
    {
        if (currentActivity != defaultBehaviour && currentActivity != null)
            currentActivity.Cancel();

        if (activity.Init(this))
            currentActivity = activity;
    }

    /// <summary>
    /// For an Order, GetActivity returns a new copy on every call, so the copy tested in the loop
    /// is not the copy that SetState initialises. Interactions that fail Test are dequeued, and the
    /// next head is tried until one passes or the queue is empty.
    /// </summary>
    private void UpdateOrder()
    {
        Activity nextActivity = null;
        Activity activity = orderQueue.GetActivity();

        if (activity == null && searchingOrder != null)
        {
            searchingOrder();
            activity = orderQueue.GetActivity();
        }

        while (activity != null && nextActivity == null)
        {
            if (!activity.GetType().IsSubclassOf(typeof(Interaction)) || ((Interaction)activity).Test(this))
            {
                nextActivity = orderQueue.GetActivity();
            }
            else
            {
                orderQueue.DequeueOrder();
                activity = orderQueue.GetActivity();
                continue;
            }
        }

        if (nextActivity != null)
        {
            SetState(nextActivity);
        }
        else
        {
            if (defaultBehaviour != null && currentActivity == null  && defaultBehaviour.Init(this))
            {
                currentActivity = defaultBehaviour;
            }
        }
    }

}
