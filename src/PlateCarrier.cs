/*
 * Tracks what a character holds at platePivot: the item, a CarrieableItemType code and the
 * Animator bools HasFood and HasBeer. Pick-up methods reparent or take the item and derive its
 * type, while PutPlateDown and DestroyItem reset everything to None. Update resets type to None
 * whenever the pivot has no children, logging the old code as an error if it was not None. On
 * Start, any item already under the pivot is picked up and its Interactable's orders are
 * cancelled.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(Animator))]
public class PlateCarrier : MonoBehaviour
{
	public CarrieableItemType type;                     // Type of item carried.
  public Transform platePivot;
  public CarrieableItem item;
  public GameObject knife;

	private Animator animator;



	void Awake () 
	{
        animator = GetComponent<Animator>();

        // With no pivot or an empty pivot, nothing can be held, so the serialized type is reset.
        if (platePivot != null && platePivot.childCount == 0)
        {
            type = CarrieableItemType.None;
        }
        if(platePivot == null)
            type = CarrieableItemType.None;
    }

    private void Start()
    {
        if (knife != null)
            knife.SetActive(false);

        if (platePivot != null)
        {
            CarrieableItem item = platePivot.GetComponentInChildren<CarrieableItem>();
            if (item != null)
            {
                PickUpItem(item);
            }
            // Cancelling the orders stops other staff from trying to fetch an item that is already
            // carried.
            if (item != null && item.GetComponent<Interactable>())
                item.GetComponent<Interactable>().CancelAllOrders();
        }
    }

    private void Update()
    {
        if (platePivot != null && platePivot.childCount == 0)
        {
            if(type != CarrieableItemType.None)
            {
                Debug.LogError((int)type);
            }
            type = CarrieableItemType.None;
        }
    }


    public void CreatePlate(PlateState state)
    {
        item = Plate.CreatePlate(state, platePivot);
        // The carried type code comes from the new plate's state.
        type = ((Plate)item).PlateStateToCarrieableItemType();
        animator.SetBool("HasFood", true);
    }

    public void PutPlateDown(Transform newParent)
    {
        item.ReparentItem(newParent);
        item = null;
        type = CarrieableItemType.None;
        animator.SetBool("HasFood", false);
        animator.SetBool("HasBeer", false);
    }

    public void PickUpPlate(CarrieableItem item)
    {
        item.ReparentItem(platePivot);
        this.item = item;
        // Only plates change type here. Other items keep the previous type value.
        if (item.GetType() == typeof(Plate))
            type = ((Plate)item).PlateStateToCarrieableItemType();
        animator.SetBool("HasFood", true);
    }

    /// <summary>
    /// The plate's state is changed while reparenting, and the type is derived from that new state.
    /// </summary>
    public void PickUpPlate(Plate plate, PlateState newState)
    {
        plate.ReparentPlate(platePivot, newState);
        item = plate;
        type = plate.PlateStateToCarrieableItemType();
        animator.SetBool("HasFood", true);
    }

    /// <summary>
    /// type starts as item.type and is then overridden for Plate, Ingredient and CleanDishes. A
    /// Glass sets HasBeer instead of HasFood.
    /// </summary>
    public void PickUpItem(CarrieableItem item)
    {
        this.item = item;
        type = item.type;
        if(item.GetType() != typeof(Glass))
            animator.SetBool("HasFood", true);
        else
            animator.SetBool("HasBeer", true);

        if (item.GetType() == typeof(Plate))
            type = ((Plate)item).PlateStateToCarrieableItemType();

        // Ingredient codes are offset by 30 in CarrieableItemType. For example, an ingredientType
        // with value 2 maps to code 32.
        if (item.GetType() == typeof(Ingredient))
            type = (CarrieableItemType)((int)((Ingredient)item).ingredientType + 30);

        if (item.GetType() == typeof(CleanDishes))
            type = CarrieableItemType.CleanDishes;
    }

    public void DestroyItem()
    {
        if (item == null)
            return;
        if (item.GetType() == typeof(Plate))
            ((Plate)item).DestroyPlate();
        Destroy(item.gameObject);
        type = CarrieableItemType.None;
        item = null;
        // Both flags are cleared because the item destroyed could be either food or a glass.
        animator.SetBool("HasFood", false);
        animator.SetBool("HasBeer", false);
    }

    /// <summary>
    /// Returns PlateState.None when nothing is held or the item is not a Plate.
    /// </summary>
    public PlateState GetPlateState()
    {
        if (item == null || item.GetType() != typeof(Plate))
            return PlateState.None;
        return ((Plate)item).plateState;
    }
}
