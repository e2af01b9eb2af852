/*
 * Spawns cars at this object's position on a randomized timer, slides them along its forward axis
 * until they have covered Distance, then recycles them. The two lists cars and remainingDistanced
 * share indices: Update advances both, and RemoveCarAt shrinks both together. A finished car goes
 * into an inactive pool of at most eight, or is destroyed if the pool is full. SpawnDeliveryTruck
 * sends a single truck along the same line, and the gizmos draw that line.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarDispenser : MonoBehaviour
{
    List<Transform> cars = new List<Transform>();
    List<float> remainingDistanced = new List<float>();

    public GameObject[] CarPrefabs;
    List<GameObject> pool = new List<GameObject>();
    public GameObject DeliveryTruckPrefab;

    public bool hideDeliveryTruck;

    void Start()
    {
        // Starting at the minimum means the first car appears after only the random offset, 0 to
        // spawnIntervalRandomness seconds, rather than a full interval.
        t = minimumSpawnInterval;
        currentRandomnessOffset = Random.Range(0, spawnIntervalRandomness);
    }

    public void SpawnDeliveryTruck(bool deliverIngredients)
    {
        Vector3 dropOffPoint3D = transform.position + transform.forward * Distance;

        GameObject spawedTruck = Instantiate(DeliveryTruckPrefab);
        // The third argument is the point at fraction DropoffPoint along the route, e.g. 0.5 is
        // the midpoint; OnDrawGizmos draws the same point in green.
        spawedTruck.GetComponent<DeliveryTruck>().Init(transform.position, dropOffPoint3D, Vector3.Lerp(transform.position, dropOffPoint3D, DropoffPoint), deliverIngredients);

        spawedTruck.transform.position = transform.position;

        spawedTruck.transform.rotation = Quaternion.LookRotation((transform.position + transform.forward * Distance) - transform.position)
            * Quaternion.Euler(-90, 0, 0);

        if (hideDeliveryTruck)
        {
            spawedTruck.GetComponent<MeshRenderer>().enabled = false;
        }
    }

    float t;
    float currentRandomnessOffset;
    public float minimumSpawnInterval;
    public float spawnIntervalRandomness;

    void Update()
    {
        t += Time.deltaTime;

        // Each gap is the minimum plus a fresh random offset, e.g. minimum 2 and randomness 1 give
        // gaps of 2 to 3 seconds.
        if (t >= minimumSpawnInterval + currentRandomnessOffset)
        {
            t = 0;
            currentRandomnessOffset = Random.Range(0, spawnIntervalRandomness);

            SpawnCar();
        }

        // Iterates backwards because RemoveCarAt deletes entries from both lists inside the loop.
        for (int i = cars.Count - 1; i >= 0; i--)
        {
            float movingAmount = Mathf.Sign(Distance) * CarSpeed * Time.deltaTime;
            cars[i].position += transform.forward * movingAmount;

            // Remaining distance starts at |Distance| and loses |movingAmount| each frame, e.g.
            // Distance 20 and CarSpeed 5 keep a car moving for 4 seconds.
            remainingDistanced[i] -= Mathf.Abs(movingAmount);
            if (remainingDistanced[i] <= 0) RemoveCarAt(i);
        }
    }

    void SpawnCar()
    {
        if (CarPrefabs.Length == 0) return;

        GameObject spawedCar = GetCarFromPool();
        if (spawedCar == null)
        {
            spawedCar = Instantiate(CarPrefabs[Random.Range(0, CarPrefabs.Length)]);
        }

        spawedCar.transform.position = transform.position;
        spawedCar.transform.rotation = Quaternion.LookRotation((transform.position + transform.forward * Distance) - transform.position)
            * Quaternion.Euler(-90, 0, 0);

        cars.Add(spawedCar.transform);
        remainingDistanced.Add(Vector3.Distance(transform.position, transform.position + transform.forward * Distance));
    }

    void RemoveCarAt(int index)
    {
        if (cars[index] != null)
        {
            if (pool.Count < 8)
            {
                pool.Add(cars[index].gameObject);
                cars[index].gameObject.SetActive(false);
            }
            else
                Destroy(cars[index].gameObject);
        }

        cars.RemoveAt(index);
        remainingDistanced.RemoveAt(index);
    }

    private void OnDestroy()
    {
        for (int i = cars.Count - 1; i >= 0; i--)
        {
            RemoveCarAt(i);
        }
        for (int i = pool.Count - 1; i >= 0; i--)
        {
            if (pool[i] != null)
            {
                Destroy(pool[i]);
            }
        }
    }

    GameObject GetCarFromPool()
    {
        // Reuse starts only once more than three cars wait, and takes the oldest at index 0; a
        // reused car keeps its original prefab.
        if (pool.Count > 3)
        {
            GameObject car = pool[0];
            pool[0].SetActive(true);
            pool.RemoveAt(0);
            return car;
        }
        return null;
    }

    public float Distance;
    [Range(0, 1f)]
    public float DropoffPoint;

    public float CarSpeed;

    private void OnDrawGizmos()
    {
        Vector3 dropOffPoint3D = transform.position + transform.forward * Distance;

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(dropOffPoint3D, 0.5f);
        Gizmos.DrawWireSphere(transform.position, 0.5f);
        Gizmos.DrawLine(transform.position, dropOffPoint3D);

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(Vector3.Lerp(transform.position, dropOffPoint3D, DropoffPoint), 0.3f);
    }
}
