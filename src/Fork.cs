using UnityEngine;

/// <summary>
/// Shows the fork only while the guest's animator is in the eating state, and shows or hides the
/// food on the guest's events.
/// </summary>
public class Fork : MonoBehaviour
{
    MeshRenderer rend;
    public Guest guest;
    public GameObject food;
    // Start is called before the first frame update
    void Start()
    {
        rend = GetComponent<MeshRenderer>();
        guest.spawnFood += SpawnFood;
        guest.destroyFood += DestroyFood;
        // Hides the food at start so it appears only after spawnFood fires.
        DestroyFood();
    }

    // Update is called once per frame
    void Update()
    {
        rend.enabled = guest.anim.GetBool("IsEating");
    }

    void SpawnFood()
    {
        food.SetActive(true);
    }

    void DestroyFood()
    {
        food.SetActive(false);
    }
}
