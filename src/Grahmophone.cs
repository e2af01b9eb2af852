/*
 * Enables the attached AudioSource on Start, then spins the crank about local Y and the plate
 * about local Z, in degrees per second.
 */
using UnityEngine;

public class Grahmophone : MonoBehaviour {
    public float plateSpeed;
    public float krankSpeed;

    public Transform krank;
    public Transform plate;

    void Start() {
        GetComponent<AudioSource>().enabled = true;
    }

    void Update() {
        krank.transform.localRotation *= Quaternion.Euler(0, Time.deltaTime * krankSpeed, 0);
        plate.transform.localRotation *= Quaternion.Euler(0, 0, Time.deltaTime * plateSpeed);
    }
}
