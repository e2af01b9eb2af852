/*
 * Drives a visitor who walks to a random spot inside the restaurant and demands money. If he can't
 * be paid, he carries off a placed item. Init must run first, because it caches the Agent and
 * Animator that Update uses and sets the first destination. Update then moves through three steps,
 * kept apart by the takingItem and exiting flags: reach the spot, reach the item, and reach the
 * exit, where the object destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class MafiaGuy : MonoBehaviour
{
    Agent agent;
    Animator anim;

    Transform exit;
    bool exiting;
    bool takingItem;
    GameObject obj;

    public Transform itemParent;

    public Item[] itemArray;
    /// <summary>
    /// Built from itemArray in Init so ObjectManager can match placed objects against a set.
    /// </summary>
    HashSet<Item> items = new HashSet<Item>();
    /// <summary>
    /// Counts seconds spent on inside-restaurant cells; it is never reset.
    /// </summary>
    float waitingTime;

    public void Init(Transform exit)
    {
        this.exit = exit;
        for (int i = 0; i < itemArray.Length; i++)
        {
            items.Add(itemArray[i]);
        }
        agent = GetComponent<Agent>();
        anim = GetComponent<Animator>();

        //Get a random location inside the restaurant
        bool hasDestination = false;
        int index = 0;

        // Tries at most 30 random points. A point counts only if its cell is inside the restaurant
        // and the agent can path to it. If all 30 fail, no destination is set.
        while (!hasDestination && index < 30)
        {
            Vector3 pos = Pathfinding.GetRandomDestination(true);
            if (Grid.Instance.CellFromWorldPoint(pos).insideRestaurant)
            {
                hasDestination = agent.SetDestination(pos, false);
            }
            index++;
        }
        GetComponent<Clothing>().Init(Gender.Men);
        Singleton<ObjectManager>.Instance.AddToDynamicHideables(gameObject);
    }

    void TakeItem()
    {
        bool hasDestination = false;
        int index = 0;
        // Asks ObjectManager for a placed object whose item is in the set. Each candidate it can't
        // path to is replaced by another pick, and the loop ends when one is reachable or the pick
        // returns null.
        obj = Singleton<ObjectManager>.Instance.GetRandomObject(items, index);

        while (!hasDestination && obj != null)
        {
            hasDestination = agent.SetDestination(obj.transform.position, false);
            if (hasDestination)
            {
                break;
            }
            obj = Singleton<ObjectManager>.Instance.GetRandomObject(items, index);

            index++;
        }
        // If no item can be reached, he gives up and walks straight to the exit.
        if (!hasDestination)
        {
            agent.SetDestination(exit.transform.position, false);
            exiting = true;
            return;
        }

        takingItem = true;
    }

    void Update()
    {
        // Reset every frame, so the 5-second pause below lasts only while the condition holds.
        agent.speedMultiplier = 1;

        if(agent.currentCell.insideRestaurant)
        {
            // Open ignores repeat calls, so calling it every frame shows the window once.
            Singleton<MafiaGuyWindow>.Instance.Open();
            waitingTime += Time.deltaTime;
            // For his first 5 seconds inside, the multiplier is 0, so he stands still; after that
            // he moves at full speed.
            if (waitingTime < 5f)
            {
                agent.speedMultiplier = 0;
            }
        } 

        anim.SetFloat("Blend", agent.speedMultiplier);

        if (agent.HasReachedDestination && !exiting && !takingItem)
        {
            // A charge of 10 is attempted. When SpendMoney returns false, he goes for an item;
            // otherwise he leaves.
            if(!Singleton<MoneyManager>.Instance.SpendMoney(transform.position, 10, MoneyType.Other))
            {
                TakeItem();
            }
            else
            {
                agent.SetDestination(exit.transform.position, false);
                exiting = true;
            }
        }

        if (agent.HasReachedDestination && !exiting && takingItem)
        {
            // Shows a copy of the taken object's prefab in his hand at 60% scale, then removes the
            // real object from the grid.
            var created = Instantiate(Singleton<ObjectManager>.Instance.GetObject(obj.GetInstanceID()).objectItem.prefab);
            created.transform.localScale *= 0.6f;
            created.transform.parent = itemParent;
            created.transform.localRotation = Quaternion.identity;
            created.transform.localPosition = Vector3.zero;

            anim.SetBool("HasObj", true);

            Grid.Instance.GetComponent<ObjectPlacer>().RemoveItem(obj, false, true);

            agent.SetDestination(exit.transform.position, false);
            exiting = true;
        }

        if(exiting && agent.HasReachedDestination)
        {
            Destroy(gameObject);
        }
    }
}
