/*
 * Base class for objects that hold one plate at a pivot. Subclasses decide through PickPlateUp and
 * PutPlateDown whether a hand-over is allowed, and this class keeps track of the plate.
 */
using UnityEngine;

public abstract class PlateHolder : MonoBehaviour
{
    [SerializeField] protected Transform platePivot;
    public Plate plate { get; protected set; }

    public Interactable interactable { get; private set; }

    protected virtual void Start()
    {
        interactable = GetComponent<Interactable>();
    }

    public PlateState GetPlateState()
    {
        if (plate == null)
        {
            return PlateState.None;
        }

        return plate.plateState;
    }

    public Plate PickupPlate()
    {
        if (!PickPlateUp())
        {
            return null;
        }

        // A refusal, or a pivot with no child, gives null, and the stored plate is kept.
        if(platePivot.childCount == 0)
        {
            return null;
        }

        Plate plateValue = plate;
        plate = null;
        return plateValue;
    }

    public Transform PutDownPlate(Plate plate)
    {
        if (!PutPlateDown(plate))
        {
            return null;
        }

        if (plate == null)
        {
            Debug.LogError("Plate should not be null");
        }
        this.plate = plate;
        // The caller gets the pivot to parent the plate under; null means the holder refused.
        return platePivot;
    }

    protected abstract bool PickPlateUp();

    protected abstract bool PutPlateDown(Plate plate);
}
