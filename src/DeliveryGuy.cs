/*
 * A delivery worker, spawned by a truck, walks to a storage point and adds ingredients or
 * utilities to storage at the spot where it arrives. It then walks back to the truck's spawn
 * point, restarts the truck and destroys itself. Update moves the worker through these stages
 * using walkingTo and finished.
 */
using UnityEngine;

public class DeliveryGuy : MonoBehaviour
{
    public DeliveryTruck truck;
    public GameObject box;
    public bool ingredients;

    Agent agent;
    bool walkingTo;
    bool finished;

    void Start()
    {
        agent = GetComponent<Agent>();
        GetComponent<Clothing>().Init(Gender.Men);
        ObjectManager.Instance.AddToDynamicHideables(gameObject);
    }

    void Update()
    {
        if (!walkingTo)
        {
            // The worker gets one attempt. If nothing is reachable on the first frame, the
            // delivery is abandoned at once.
            SetDestinarion();

            if (!walkingTo)
            {
                // Abandoning restarts the truck and drops the pending order. An ingredient order
                // is kept only while StorageManager.repeat is set.
                truck.Restart();
                Destroy(gameObject);

                if (!ingredients)
                {
                    StorageManager.Instance.ResetUtillityOrder();
                }
                else
                {
                    if (!StorageManager.Instance.repeat)
                    {
                        StorageManager.Instance.ResetIngredientOrder();
                    }
                }
            }
        }

        // Stock is added only once, because finished becomes true here and blocks this branch on
        // later frames.
        if (agent.HasReachedDestination && walkingTo && !finished)
        {
            if (ingredients)
            {
                StorageManager.Instance.AddIngredients(transform.position);      
            }
            else
            {
                StorageManager.Instance.AddUtillities(transform.position);
            }

            box.SetActive(false);
            GetComponent<Animator>().SetBool("Walking", true);

            agent.SetDestination(truck.spawnPoint.position, false);
            finished = true;
        }

        // Once finished is set, the destination is the truck's spawn point, so this fires on the
        // return trip.
        if(agent.HasReachedDestination && finished)
        {
            truck.Restart();
            Destroy(gameObject);
        }
    }

    private void SetDestinarion()
    {
        // Fridges are tried only for ingredients while chicken or steak is on order.
        for (int i = 0; i < KitchenManager.Instance.fridges.Count; i++)
        {
            if (ingredients && (StorageManager.Instance.ingredientOrder[IngredientType.Chicken] > 0 || StorageManager.Instance.ingredientOrder[IngredientType.Steak] > 0))
            {
                if (agent.SetDestination(KitchenManager.Instance.fridges[i].transform.position, false))
                {
                    walkingTo = true;
                    return;
                }
            }
        }

        // The first reachable shelf wins, and shelves are only used for ingredient deliveries.
        for (int i = 0; i < StorageManager.Instance.shelfs.Count; i++)
        {
            if (ingredients && agent.SetDestination(StorageManager.Instance.shelfs[i].transform.position, false))
            {
                walkingTo = true;
                return;
            }
        }

        // Utility deliveries go only to cabinets.
        for (int i = 0; i < StorageManager.Instance.cabinets.Count; i++)
        {
            if (!ingredients && agent.SetDestination(StorageManager.Instance.cabinets[i].transform.position, false))
            {
                walkingTo = true;
                return;
            }
        }

        // When this is reached, walkingTo stays false and Update abandons the delivery.
        RennoTo.MessageBox.Instance.ShowMessage("Storage not reachable", MessageType.Warning);
    }
}
