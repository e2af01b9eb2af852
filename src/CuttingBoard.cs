/*
 * A station that offers one cut order per ingredient. After a cut, the staff member carries the
 * board away and the station offers an order to bring it back. ReturnCuttingBoard seats the board
 * again, refreshes the component references and offers the cut orders again.
 */
using UnityEngine;

public class CuttingBoard : MonoBehaviour
{
    Interactable interactable;
    public GameObject knife;
    public Board boardScript;
    public CarrieableItem board;

    private void Awake()
    {
        interactable = GetComponent<Interactable>();  
    }

    void Start()
    {
        SubmitCutOrders();
        // Only one cut runs at a time: when an order initializes, RemoveNonInitializedOrders drops
        // the other offered orders.
        interactable.orderInitialized += OrderInitialized;
    }

    public void PickUpCuttingBoard()
    {
        interactable.SubmitOrder(new ReturnCuttingBoard(this));
    }

    public void ReturnCuttingBoard(GameObject board)
    {
        board.transform.parent = transform;
        // The fixed local pose where the board rests on the station.
        board.transform.localPosition = new Vector3(-0.2140002f, 1.02f, -0.01699996f);
        board.transform.localRotation = Quaternion.identity;
        this.board = board.GetComponent<CarrieableItem>();
        boardScript = board.GetComponent<Board>();
        SubmitCutOrders();
    }

    /// <summary>
    /// One order per ingredient the board can cut. Each maps a whole item to its cut item.
    /// </summary>
    void SubmitCutOrders()
    {
        interactable.SubmitOrder(new CutFood(this, CarrieableItemType.Ingredients.Tomatoe, CarrieableItemType.Ingredients.CutTomatoe), false);
        interactable.SubmitOrder(new CutFood(this, CarrieableItemType.Ingredients.Patatoe, CarrieableItemType.Ingredients.CutPatatoe), false);
        interactable.SubmitOrder(new CutFood(this, CarrieableItemType.Ingredients.Chicken, CarrieableItemType.Ingredients.CutChicken), false);
    }

    void OrderInitialized()
    {
        interactable.RemoveNonInitializedOrders();
    }
}
