/*
 * Wanders a cow around its spawn point: walk to a target, stand still for a while, walk again,
 * toggling the Animator's IsWalking flag and the Agent's speed.
 */
using UnityEngine;

public class Cow : MonoBehaviour
{
    Agent agent;
    Animator anim;

    float t;
    float walkingTime;
    float nextTRequirement;
    
    Vector3 startPosition;

    void Start()
    {
        anim = GetComponent<Animator>();
        agent = GetComponent<Agent>();
        agent.SetDestination(Pathfinding.GetRandomDestination());
        anim.SetBool("IsWalking", true);

        startPosition = transform.position;
    }

    void Update()
    {
        // nextTRequirement starts at 0, so the first stop lasts one frame; later stops last 3 to 7
        // seconds, since integer Random.Range excludes its maximum.
        if(t > nextTRequirement)
        {
            anim.SetBool("IsWalking", true);
            // Integer offsets run from -2 to 1, so targets sit at whole-unit offsets from the
            // spawn point.
            agent.SetDestination(new Vector3(startPosition.x + Random.Range(-2, 2), 0, startPosition.z + Random.Range(-2, 2)));
            t = 0;
            agent.speedMultiplier = 1;
            walkingTime = 0;
            nextTRequirement = Random.Range(3, 8);
        }

        if (agent.HasReachedDestination || walkingTime > 3)
        {
            agent.speedMultiplier = 0;
            t += Time.deltaTime;
            anim.SetBool("IsWalking", false);
            return;
        }
        walkingTime += Time.deltaTime;
    }
}
