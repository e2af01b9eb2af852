using UnityEngine;

/// <summary>
/// One piece of poop from an Anus. Once the anus lets go of it (its body stops being kinematic),
/// the piece has fallen and adds its dirt to the floor through the anus, then is removed.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class PoepKlont : MonoBehaviour
{
    public Anus anus;
    /// <summary>
    /// Seconds the fallen piece stays before it is removed.
    /// </summary>
    public float lifeTime = 5;

    Rigidbody body;
    bool dropped;

    void Start()
    {
        body = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (dropped || body.isKinematic)
            return;

        dropped = true;
        anus.AddPoop();
        Destroy(gameObject, lifeTime);
    }
}
