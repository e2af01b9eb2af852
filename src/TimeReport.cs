/*
 * Holds a single total of time spent in the restaurant, set at construction.
 */
using UnityEngine;

public class TimeReport
{

    public float totalTimeSpendInRestaurant;

    public TimeReport(float initializationValue)
    {
        totalTimeSpendInRestaurant = initializationValue;
    }

}
