/*
 * Exposes a public method that destroys the game object this component sits on.
 */
using UnityEngine;

public class ControllTutorail : MonoBehaviour
{
    public void Destroy()
    {
        Destroy(gameObject);
    }
}
