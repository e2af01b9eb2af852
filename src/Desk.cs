/*
 * On Start, hands its Interactable a Reseaching order built with seatPosition.
 */
using UnityEngine;

public class Desk : MonoBehaviour
{
    Interactable interactable;

    public Transform seatPosition;

    public void Start()
    {
        interactable = GetComponent<Interactable>();

        interactable.SubmitOrder(new Reseaching(seatPosition));
    }
}
