/*
 * Swings a door open when agents are recorded on the grid cells half a unit in front of and behind
 * it, and closes it otherwise. Each cell's agentOnCell time counts as occupancy if it is within
 * the last half second.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public Transform doorTransform;

    GridCell cell1;
    GridCell cell2;

    bool open;
    Quaternion targetRotation;
    Quaternion refRotation;

    private void Start()
    {
        cell1 = Grid.Instance.CellFromWorldPoint(transform.position + transform.forward * 0.5f);
        cell2 = Grid.Instance.CellFromWorldPoint(transform.position - transform.forward * 0.5f);
    }

    void Update()
    {
        bool cell1Occupied = Time.time - cell1.agentOnCell < 0.5f;
        bool cell2Occupied = Time.time - cell2.agentOnCell < 0.5f;

        if (cell1Occupied && cell2Occupied && !open)
        {
            // Opens away from the side stamped most recently: a later stamp on the front cell
            // gives +90 degrees, otherwise -90.
            if (cell1.agentOnCell > cell2.agentOnCell)
            {
                targetRotation = Quaternion.Euler(0, 90, 0);

            }
            else
            {
                targetRotation = Quaternion.Euler(0, -90, 0);
            }

            open = true;
        }

        // It closes as soon as either side has been empty for half cell1Occupied second.
        if(!cell1Occupied || !cell2Occupied)
        {
            open = false;

            targetRotation = Quaternion.Euler(0, 0, 0);
        }

        // At 400 degrees per second, a 90-degree swing takes about 0.23 seconds.
        doorTransform.localRotation = Quaternion.RotateTowards(doorTransform.localRotation, targetRotation, Time.deltaTime * 400f);
    }
}
