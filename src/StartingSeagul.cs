/*
 * Flies a seagull forward from (15, 0, 15) at a 250 degree yaw and 3 units per second. It is
 * destroyed once it is more than 50 units from the start, about 17 seconds later.
 */
using UnityEngine;

public class StartingSeagul : MonoBehaviour
{
    void Start()
    {
        transform.position = new Vector3(15, 0, 15);
        transform.eulerAngles = new Vector3(0, 250, 0);


    }

    // Update is called once per frame
    void Update()
    {
        transform.position += transform.forward * Time.deltaTime * 3;

        if(Vector3.Distance(transform.position, new Vector3(15,0,15)) > 50)
        {
            Destroy(gameObject);
        }
    }
}
