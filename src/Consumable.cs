/*
 * Drives eating over time: each Consume call adds the frame time, runs the subclass hook, and
 * reports when the dish's eating time has passed.
 */
using UnityEngine;

public abstract class Consumable : MonoBehaviour
{
    public float timeSinceStart;
    public DishItem dish;
    public abstract void Consuming();

    public bool Consume()
    {
        timeSinceStart += Time.deltaTime;
        Consuming();
        return timeSinceStart >= dish.eatingTime;
    }

    public virtual void ResetConsumeable()
    {
        timeSinceStart = 0;
    }
}
