/*
 * A truck drives forward, measured as a fixed distance, and spawns one delivery worker at
 * spawnPoint. When the worker calls Restart, the truck drives the dropoff-to-end distance and
 * destroys itself.
 */
using UnityEngine;

public class DeliveryTruck : MonoBehaviour
{
    public Transform spawnPoint;
    public GameObject DeliveryGuy;
    public bool ingredients;

    bool restarted;
    bool instantiated;
    Vector3 startPoint;
    Vector3 endPoint;
    Vector3 dropoffPoint;
    float remainingDistance;

    public void Init(Vector3 start, Vector3 end, Vector3 dropoffPoint, bool deliverIngredients)
    {
        this.startPoint = start;
        this.endPoint = end;
        this.dropoffPoint = dropoffPoint;

        this.ingredients = deliverIngredients;

        // Only the distance is used. Movement runs along negative transform.up, not toward
        // dropoffPoint. For example, a distance of 20 takes 4 seconds at 5 units per second.
        remainingDistance = Vector3.Distance(start, dropoffPoint);
        Vector3 direction = (end - start).normalized;
        Quaternion rotation = Quaternion.LookRotation(Vector3.Cross(transform.right, direction));
    }

    void Update()
    {
        if(remainingDistance > 0)
        {
            float moveDistance = Time.deltaTime * 5f;

            transform.position -= transform.up * moveDistance;
            remainingDistance -= moveDistance;
        }

        // The 0.1 tolerance covers overshoot, since the distance can go negative. The instantiated
        // flag limits the truck to one spawn.
        if(remainingDistance <= 0.1f && !instantiated)
        {
            SpawnDeliveryGuy();
        }

        // restarted is set only together with the new distance, so the truck is destroyed after
        // the second leg.
        if(remainingDistance <= 0.1f && restarted)
        {
            Destroy(gameObject);
        }
    }

    private void SpawnDeliveryGuy()
    {
        instantiated = true;

        GameObject guy = Instantiate(DeliveryGuy);

        guy.GetComponent<DeliveryGuy>().truck = this;
        guy.GetComponent<DeliveryGuy>().ingredients = ingredients;
        guy.transform.position = spawnPoint.transform.position;
    }

    public void Restart()
    {
        restarted = true;

        remainingDistance = Vector3.Distance(dropoffPoint, endPoint);
    }
}
