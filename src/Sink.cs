/*
 * Offers a hand-washing order at start, and ResetSink can offer it again.
 */
using UnityEngine;

public class Sink : MonoBehaviour
{
    Interactable interactable;

    void Start()
    {
        interactable = GetComponent<Interactable>();
        ResetSink();
    }

    public void ResetSink()
    {
        interactable.SubmitOrder(new Washhands(this));
    }
}
