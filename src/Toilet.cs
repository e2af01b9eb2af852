/*
 * Keeps a toilet's orders in step with how dirty it is. Refresh posts a GoToToilet order while
 * poop.selectedPoop floors below 3 and a CleanToilet order once it floors above 1, each only if no
 * order of that type exists. Init must run before Start, because Start subscribes to the
 * Interactable that Init fetches.
 */
using UnityEngine;

public class Toilet : MonoBehaviour, ISittable
{
    Interactable interactable;

    public Vector3 cleanPostition { get; private set; }

    public int poops;
    public Poop poop;
    public Transform canvas;

    float canvasHeight;

    private void Awake()
    {
        poop = GetComponentInChildren<Poop>();
        poop.toiletTransform = transform;
    }

    private void Start()
    {
        interactable.orderInitialized += OnOrderInitialized;
        canvasHeight = 0.015f;
    }

    public void Init()
    {
        interactable = GetComponent<Interactable>();

        interactable.SubmitOrder(new GoToToilet(this), false);

        // The clean spot lies 0.75 units to the toilet's left, along minus its right axis.
        cleanPostition = transform.position - transform.right * 0.75f;

        canvas.gameObject.SetActive(false);

    }

    private void Update()
    {
        if (Mathf.Floor(poop.selectedPoop) >= 3)
        {
            canvas.gameObject.SetActive(true);

            // Bobs the canvas: its height is 0.015 plus sin(2t)·0.001 plus 0.001, so it swings
            // between 0.015 and 0.017.
            canvas.transform.localPosition = new Vector3(0, canvasHeight + ((Mathf.Sin(Time.time * 2) * 0.001f) + 0.001f), 0);
        }
        else
        {
            canvas.gameObject.SetActive(false);
        }
    }

    public bool Leave(Guest guest)
    {
        Refresh();

        return true;
    }

    public void Refresh()
    {
        if (Mathf.Floor(poop.selectedPoop) < 3)
        {
            if (!interactable.OrdersContainsType(typeof(GoToToilet)))
            {
                interactable.SubmitOrder(new GoToToilet(this), false);
            }
        }

        if (Mathf.Floor(poop.selectedPoop) > 1)
        {
            if (!interactable.OrdersContainsType(typeof(CleanToilet)))
            {
                interactable.SubmitOrder(new CleanToilet(this), false);
            }
        }
    }

    public void UpdateOrders()
    {
        interactable.RemoveNonInitializedOrders();
    }

    /// <summary>
    /// Once a non-repeatable order is taken, the remaining untaken copies are dropped; Leave calls
    /// Refresh to post a new one.
    /// </summary>
    void OnOrderInitialized()
    {
        interactable.RemoveNonInitializedOrders();
    }
}
