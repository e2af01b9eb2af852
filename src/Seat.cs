/*
 * Ties a chair transform to a plate pivot that this class creates, carrying the Interactable on
 * which the seat offers itself to guests. The constructor places the pivot, records default chair
 * and pivot positions, and submits an EnterRestaurant order through CleanSeat. Guest.Sit calls
 * PutChairUnderTable; Leave marks dishes dirty, frees the seat through SeatManager and restores
 * the chair. RemoveChair nulls the chair and raises chairRemoved, which a seated Guest handles.
 */
using System;
using Unity.Jobs.LowLevel.Unsafe;
using UnityEngine;
using UnityEngine.UI;

public class Seat : ISittable
{
    public Transform chair;
    public Transform platePosition;
    private Vector3 platePivotDefaultPostion;
    public Vector3 chairDefaultPostion { get; private set; }
    public int ObjectID { get; set; }
    public SeatType seatType { get; private set; }
    public Table table { get; set; }
    private Interactable interactable;
    public int chairID;
    public Vector3 chairPosition;
    public bool locked;
    public Action chairRemoved;
    public Seat(Transform chair, Table table, int objectID, SeatType type)
    {
        this.chair = chair;
        ObjectID = objectID;
        this.table = table;
        seatType = type;


        // The pivot sits 0.95 up and 0.7 forward of a regular chair, or 1.3 up and 1.0 forward of
        // a bar seat.
        GameObject platePivot = new GameObject();

        if (type == SeatType.RegularSeat)
        {
            platePivot.transform.position = chair.position + Vector3.up * 0.95f + chair.forward * 0.7f;
        }
        else
        {
            platePivot.transform.position = chair.position + Vector3.up * 1.3f + chair.forward * 1.0f;
        }

        platePosition = platePivot.transform;
        chairDefaultPostion = chair.position;
        platePivotDefaultPostion = platePosition.position;
        interactable = platePosition.gameObject.AddComponent<Interactable>();
        // With a chair present, this offers the EnterRestaurant order that Guest.TryFindSeat
        // requests.
        CleanSeat();
        chairID = chair.gameObject.GetInstanceID();
        chairPosition = chair.transform.position;
    }
    /// <summary>
    /// Only the pivot's first child is inspected. When it holds a plate or glass, that item is set
    /// dirty or cleanable and the seat is not set Empty here. Otherwise the seat becomes Empty at
    /// once. chair is nulled before the event fires, so handlers, and later CleanSeat calls, see no
    /// chair.
    /// </summary>
    public void RemoveChair()
    {
        bool change = true;
        if (platePosition.childCount > 0)
        {
            if (platePosition.GetChild(0).gameObject.GetComponent<Plate>())
            {
                platePosition.GetChild(0).gameObject.GetComponent<Plate>().ChangeState(PlateState.Dirty);
                change = false;
            }

            if (platePosition.GetChild(0).gameObject.GetComponent<Glass>())
            {
                platePosition.GetChild(0).gameObject.GetComponent<Glass>().GlassCleanable();
                change = false;
            }
        }
        if (change)
        {
            SeatManager.Instance.ChangeSeatState(this, SeatState.Empty);
        }
        CancelEnter();
        chair = null;
        if (chairRemoved != null)
        {
            chairRemoved();
        }
    }
    public bool RemoveSeat()
    {
        // The pivot is destroyed only when it holds nothing; otherwise false is returned and the
        // seat stays.
        if (platePosition.childCount == 0)
        {
            UnityEngine.Object.Destroy(platePosition.gameObject);
            CancelEnter();
            return true;
        }
        return false;
    }
    public void PutChairUnderTable()
    {
        if (seatType == SeatType.RegularSeat)
        {
            // Both cases offset from the recorded defaults, so repeated calls do not push the
            // chair further.
            chair.position = chairDefaultPostion + chair.forward * 0.2f;
        }
        else
        {
            chair.position = chairDefaultPostion + chair.forward * 0.35f;
            Vector3 direction = chair.position - platePosition.position;
            // For bar seats the pivot moves 0.2 horizontally from its default, along the direction
            // from the pivot to the pushed-in chair.
            platePosition.position = platePivotDefaultPostion + new Vector3(direction.x, 0, direction.z).normalized * 0.2f;
        }
    }
    public void PutChairInDefaultPosition()
    {
        if (chair != null)
        {
            chair.position = chairDefaultPostion;
        }
    }
    public void CleanSeat()
    {
        if (chair != null)
        {
            interactable.SubmitOrder(new EnterRestaurant(this));
        }
        else
        {
            SeatManager.Instance.ChangeSeatStateSimple(this, SeatState.Empty);
        }
    }
    public void CancelEnter()
    {
        interactable.CancelAllOrders();
    }
    /// <summary>
    /// A locked seat refuses and returns false, so Guest.LeaveSittable keeps its reference.
    /// Otherwise any plate or glass in the first child is marked dirty, and the SeatManager is told
    /// only if the guest still has a seat.
    /// </summary>
    public bool Leave(Guest guest)
    {
        if(locked)
        {
            return false;
        }

        if (platePosition != null && platePosition.childCount > 0)
        {
            Plate plate = platePosition.GetChild(0).GetComponent<Plate>();
            Glass glass = platePosition.GetChild(0).GetComponent<Glass>();
            if (plate != null)
            {
                plate.ChangeState(PlateState.Dirty);
            }
            if (glass != null)
            {
                glass.GlassCleanable();
            }
        }
        if(!guest.SeatIsNull())
        {
            SeatManager.Instance.LeaveSeat(guest);           
        }
        PutChairInDefaultPosition();
        return true;
    }
}
