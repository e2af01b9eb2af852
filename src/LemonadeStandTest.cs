/*
 * Pays 5 money of type Other at this object's position once more than 7.5 seconds of scaled game
 * time have built up, then restarts the timer at zero.
 */
using UnityEngine;

public class LemonadeStandTest : MonoBehaviour
{
    float t;

    private void Update()
    {
        t += Time.deltaTime;

        if (t > 7.5f)
        {
            MoneyManager.Instance.ReceiveMoney(transform.position, 5, MoneyType.Other);
            t = 0;
        }
    }
}
