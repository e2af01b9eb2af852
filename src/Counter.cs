/*
 * Holds one plate and offers work on it: while empty it offers PutPizzaOnCounter, and a plate that
 * is put down gets a GetPlate order, plus MakePizza when it is dough. Update times how long a
 * non-dirty plate sits there. After 60 seconds it withdraws the waiting orders and turns the plate
 * Dirty.
 */
using RennoTo;
using UnityEngine.Internal;
using UnityEngine;

public class Counter : PlateHolder
{
    public int numPlates
    {
        get
        {
            return platePivot.childCount;
        }
    }

    public bool isEmpty;
    public float timer;

    protected void Awake()
    {
        isEmpty = true;
        base.Start();
    }

    protected override void Start()
    {
        if (numPlates == 0)
        {
            interactable.SubmitOrder(new PutPizzaOnCounter(this));
        }
        else
        {
            // A plate already under the pivot at start goes through PutDownPlate like a delivered
            // one.
            Plate actualPlate = platePivot.GetComponentInChildren<Plate>();
            if (actualPlate != null)
            {
                PutDownPlate(actualPlate);
            }
        }
        interactable.orderInitialized += OrderInitialized;
    }

    protected override bool PutPlateDown(Plate plate)
    {
        if (plate == null)
        {
            Debug.LogError("wtf");
            return false;
        }
        interactable.SubmitOrder(new GetPlate(this, plate));
        if (plate.plateState == PlateState.Dough)
        {
            interactable.SubmitOrder(new MakePizza(this, plate));
        }
        
        return true;
    }
    protected override bool PickPlateUp()
    {
        interactable.SubmitOrder(new PutPizzaOnCounter(this));
        return true;
    }
    public void ChangePlateState(PlateState newPlateState)
    {
        if (plate == null)
        {
            return;
        }
        plate.ChangeState(newPlateState);
        interactable.SubmitOrder(new GetPlate(this, plate));
    }

    public void Update()
    {
        if (plate != null && plate.plateState != PlateState.Dirty)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer = 0;
        }
        // A pizza left for 61 seconds passes this check. A dirty plate, or no plate at all, keeps
        // the timer at 0, so the check never fires for them.
        if (timer > 60)
        {
            OrderInitialized();
             ChangePlateState(PlateState.Dirty);
            timer = 0;
        }
    }

    void OrderInitialized()
    {
        interactable.RemoveNonInitializedOrders();
    }
}
