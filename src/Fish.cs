/*
 * Swims a fish between random points in a box around its starting local position, turning towards
 * each target at up to 500 degrees per second and picking a new one within 0.1 units of it.
 */
using UnityEngine;

public class Fish : MonoBehaviour {
    public Vector3 box;
    public float speed;
    Vector3 targetPos;

    Vector3 startPos;

    public Transform fishModel;

    void Start() {
        startPos = transform.localPosition;
        targetPos = GetPosition();
    }

    void Update() {
        fishModel.localRotation = transform.parent.rotation;

        transform.localPosition += transform.forward * speed * Time.deltaTime;

        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation((targetPos - transform.localPosition).normalized), Time.deltaTime * 500);

        if (Vector3.Distance(transform.localPosition, targetPos) < 0.1f) {
            targetPos = GetPosition();
        }
    }

    Vector3 GetPosition() {
        // Each axis is clamped into the box around the start position.
        Vector3 ret = Random.insideUnitSphere * 10;

        // Example: start (0,0,0), box (4,2,4) and sample (7,-1,3) give (2,-1,2).
        return new Vector3(Mathf.Clamp(ret.x, startPos.x - box.x * 0.5f, startPos.x + box.x * 0.5f), Mathf.Clamp(ret.y, startPos.y - box.y * 0.5f, startPos.y + box.y * 0.5f), Mathf.Clamp(ret.z, startPos.z - box.z * 0.5f, startPos.z + box.z * 0.5f));
    }

    private void OnDrawGizmos() {
        // Draws the box at the fish's current world position, so it moves with the fish.
        Gizmos.DrawWireCube(transform.position, box);
    }
}
