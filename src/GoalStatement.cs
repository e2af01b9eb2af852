/*
 * Lets other code hide this component's game object through Close.
 */
using UnityEngine;

public class GoalStatement : MonoBehaviour
{
    

    public void Close()
    {
        // Deactivation also disables child objects until reactivated.
        gameObject.SetActive(false);
    }
}
