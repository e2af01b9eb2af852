/*
 * Offers PutPanOnStove once, at start, when no pan sits under the pivot, so a stove that already
 * holds a pan gets no such order.
 */
using UnityEngine;

public class Stove : MonoBehaviour
{
    public Transform pivot;
    Interactable interactable;

    void Awake()
    {
        interactable = GetComponent<Interactable>();
    }

    void Start()
    {
        if (pivot.childCount == 0)
        {
            interactable.SubmitOrder(new PutPanOnStove(this));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
