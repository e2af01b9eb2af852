/*
 * Flips a card between two faces with a coroutine and blinks its text. Update switches the text
 * colour between its start colour and 60 percent of it every 0.1 real seconds. A flip turns to 90
 * degrees, swaps faces, turns back to 0, waits 1.5 seconds, then repeats to restore the first
 * face. The running flag blocks overlapping flips, and OnDisable resets rotation, faces and
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlipCard : MonoBehaviour
{
    public GameObject side1;
    public GameObject side2;
    public Text text;
    bool running;

    Color textStartColor;

    void Start()
    {
        side1.SetActive(true);
        side2.SetActive(false);
        textStartColor = text.color;
    }

    float t = 0;

    void Update()
    {
        t += Time.unscaledDeltaTime;
        if (t > 0.1f)
        {
            t = 0;
            // Multiplying by 0.6 also scales alpha, so the dim phase is partly transparent too.
            text.color = text.color == textStartColor ? textStartColor * 0.6f : textStartColor;
        }
    }

    public void FipperDeFlip()
    {
        if(!running)
            StartCoroutine("Flip");
    }

    private void OnDisable()
    {
        transform.eulerAngles = Vector3.zero;
        side1.SetActive(true);
        side2.SetActive(false);
        running = false;
    }

    float wait;

    IEnumerator Flip()
    {
        running = true;
        wait = 1.5f;
        // Step size is fixed from the first frame's delta times 1000. For example, at 60 fps it is
        // about 16.7 degrees per frame, however long later frames take.
        float flipAmount = Time.unscaledDeltaTime * 1000;

        while (transform.eulerAngles.y < 90)
        {
            transform.eulerAngles += new Vector3(0, flipAmount, 0);
            yield return null;
        }

        side1.SetActive(false);
        side2.SetActive(true);
        // eulerAngles reads back in the range 0 to 360. Each loop ends once the angle passes 90 or
        // falls to 1; a turn back stops at 0 so it cannot wrap past it to 360.
        while (transform.eulerAngles.y > 1)
        {
            transform.eulerAngles -= new Vector3(0, Mathf.Min(flipAmount, transform.eulerAngles.y), 0);
            yield return null;
        }
        while (wait >= 0)
        {
            wait -= Time.unscaledDeltaTime;
            yield return null;
        }
        while (transform.eulerAngles.y < 90)
        {
            transform.eulerAngles += new Vector3(0, flipAmount, 0);
            yield return null;
        }
        side1.SetActive(true);
        side2.SetActive(false);
        while (transform.eulerAngles.y > 1)
        {
            transform.eulerAngles -= new Vector3(0, Mathf.Min(flipAmount, transform.eulerAngles.y), 0);
            yield return null;
        }
        running = false;
    }
}
