/*
 * Holds order and equipment counts plus a process time, and computes the waiting time beyond one
 * process.
 */
using UnityEngine;

public class KitchenEquipmentStats
{
    public int orderAmount;
    public int equipmentAmount;
    public float processTime;

    public float GetTotalCookingTime()
    {
        // Example: processTime 4, 6 orders and 2 machines gives 4*3 = 12, and 12 - 4 = 8. With 1
        // order and 2 machines, the result 2 is clamped up to 4, giving 0.
        return Mathf.Clamp(processTime * ((float)orderAmount / (float)equipmentAmount), processTime, float.MaxValue) - processTime;
    }
}
