using System.Collections.Generic;
using UnityEngine;

public class OldAgent : MonoBehaviour
{
    public float speed;
    private float height;
    private Vector3 destination;
    public Vector3[] path;
    private int pathIndex;

    public bool Walking;
    public bool HasReachedDestination { get; private set; }
    public bool allowDiagonalCellFinding;
    private Vector3 direction;
    private GridCell currentCell;

    private void Start()
    {
        height = gameObject.transform.position.y;
        SetPath(destination);
        currentCell = Grid.Instance.CellFromWorldPoint(gameObject.transform.position);
    }

    private void Update()
    {
        //Follow the path if its has one.
        if (path != null && Walking && !HasReachedDestination)
            FallowPath();

        // A failed path search is retried every frame until one is found.
        if (path == null)    
            SetPath(destination);


        //Keep the agent sistande with how many agents haas stepped on this gridcell and where he is at.
        GridCell newCell = Grid.Instance.CellFromWorldPoint(gameObject.transform.position);
        // Occupancy is moved from the old cell to the new one so each cell counts the agents on
        // it.
        if(newCell != currentCell)
        {
            currentCell.agentOnCell--;
            currentCell = newCell;
            newCell.agentOnCell++;
        }

        HasReachedDestination = ReachedDestination();


    }

    private bool ReachedDestination()
    {

        if(path == null)
        {
            return false;
        }
        else
        {

            //Check that the agent has reached the destination
            //The destination is the last node in the path, so we need pathIndex to equal the last index of the path
            //We also wants to make it not about height
            if (pathIndex == path.Length - 1 &&
                Vector3.SqrMagnitude(new Vector3(path[path.Length - 1].x, 0, path[path.Length - 1].z) - new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z)) < Mathf.Pow(speed * Time.deltaTime, 2))
            {
                return true;
            }

        }
        return false;
    }

    public bool SetDestination(Vector3 destination)
    {
        if(destination != this.destination)
        {
            this.destination = destination;

            //Create path
            SetPath(destination);


            if (path == null)
            {
                return false;
            }
            else if (path.Length == 0)
            {
                
            }
            else
            {
                //Make agent walk
                Walking = true;
                // The heading is flattened to XZ so movement and facing ignore height differences.
                direction = (new Vector3(path[pathIndex].x, 0, path[pathIndex].z) - new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z)).normalized;
                HasReachedDestination = ReachedDestination();
                return true;
            }
        }
        // Reached when the destination is unchanged; walking stops only once the agent has
        // arrived.
        if (HasReachedDestination)
            Walking = false;


        return false;
    }


    public void FallowPath()
    {
        //normal calculations
        float distance = speed * Time.deltaTime;


        //If it have reachet to closest  node
        if ((new Vector3(path[pathIndex].x, 0, path[pathIndex].z) - new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z)).sqrMagnitude < Mathf.Pow(distance, 2))
        {
            if (pathIndex < path.Length - 1)
            {
                pathIndex = pathIndex + 1;
                direction = (new Vector3(path[pathIndex].x, 0, path[pathIndex].z) - new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z)).normalized;
            }
            else
                return;

        }


        //Move
        gameObject.transform.Translate(direction * distance, Space.World);
        // Translate can drift vertically, so Y is reset to the fixed height every step.
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, height, gameObject.transform.position.z);
        gameObject.transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));


    }

    void SetPath(Vector3 destination)
    {
        path = Pathfinding.FindPath(gameObject.transform.position, destination, allowDiagonalCellFinding, true);
        pathIndex = 0;

        if (path == null)
            return;
        //If true, it will add the last destination point to agents path
        if (Grid.Instance.CellFromWorldPoint(destination) == Grid.Instance.CellFromWorldPoint(path[path.Length - 1]))
        {
            List<Vector3> pathL = new List<Vector3>(path);
            pathL.Add(destination);
            path = pathL.ToArray();
        }

    }

   

}
