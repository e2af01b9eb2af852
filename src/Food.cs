/*
 * Hides a dish's slice objects one at a time as it is eaten, so the visible portion shrinks evenly
 * over the dish's eating time.
 */
using UnityEngine;

public class Food : Consumable
{
    public GameObject[] slices;

    float timePerSlice;
    int currentNumSlices;
    public float t;
    public float timeToConsume;

    public override void Consuming()
    {
        t += Time.deltaTime;

        // Loops so a long frame can hide several slices. For example, eatingTime 6 with 3 slices
        // gives 2 seconds per slice, and t = 4.5 hides two slices, leaving t at 0.5.
        while (t > timePerSlice)
        {
            // Stops once every slice is already hidden.
            if (currentNumSlices < 0)
                return;

            t -= timePerSlice;

            slices[currentNumSlices].SetActive(false);

            currentNumSlices -= 1;
        }

    }

    public override void ResetConsumeable()
    {
        base.ResetConsumeable();
        timeToConsume = dish.eatingTime;

        timePerSlice = dish.eatingTime / slices.Length;
        currentNumSlices = slices.Length - 1;

        for (int i = 0; i < slices.Length; i++)
        {
            slices[i].SetActive(true);
        }

        t = 0;
    }


}
