/*
 * Spins the object about its own z axis at RotateSpeed degrees per second.
 */
using UnityEngine;

public class Mill : MonoBehaviour
{
    public float RotateSpeed;

    private void Update()
    {
        transform.rotation *= Quaternion.Euler(0, 0, RotateSpeed * Time.deltaTime);
    }
}
