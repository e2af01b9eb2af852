using UnityEngine;

public class BeerTap : MonoBehaviour
{
    Interactable interactable;
    // Start is called before the first frame update
    void Start()
    {
        // Cached from the same GameObject. It is null if none is attached there.
        interactable = GetComponent<Interactable>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
