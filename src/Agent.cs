/*
 * Moves a GameObject along a point path from Pathfinding, one step per frame, and tracks the grid
 * cell it stands on. SetDestination asks SetPath for a path, which trims and adjusts its ends. It
 * then clears HasReachedDestination and raises destinationChanged. FollowPath walks segment by
 * segment until the last point, then clears the path and reports arrival. Every frame the agent
 * stamps Time.time on its current cell's agentOnCell, and a slightly earlier time on the cell of
 * the next path point. Each new point reached adds dirt to the cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class Agent : MonoBehaviour
{
    public float speed;
    /// <summary>
    /// Scales movement speed. AIBase and Idle keep it between 0 and 1.
    /// </summary>
    public float speedMultiplier;
    /// <summary>
    /// Amount of DirtType.Dirt added to the cell each time the agent advances to a new path point.
    /// </summary>
    public float dirtyness;

    private Vector3[] path;                                         // Vector3 path of the AI.
    private int pathIndex;                                          // Index of the path.
    private float remainingDistance;                                // Distance the AI has to travel.
    /// <summary>
    /// Unit vector from the agent toward the current target point, recomputed only when the target
    /// point changes.
    /// </summary>
    private Vector3 direction;

    public event System.Action destinationChanged;

    public bool HasReachedDestination { get; private set; }

    public GridCell currentCell;

    /// <summary>
    /// Exponential moving average of path lengths, initialised to 4 in Start.
    /// </summary>
    public float avaragePathLength;

    /// <summary>
    /// Passed to Pathfinding.FindPath as its last argument.
    /// </summary>
    public bool staff;



    private void Start()
    {
        HasReachedDestination = true;
        speedMultiplier = 1;
        // The Grid singleton must exist by Start.
        currentCell = Singleton<Grid>.Instance.CellFromWorldPoint(transform.position);
        avaragePathLength = 4;
    }

    private void AddPathLength(float length)
    {
        // Each path pulls the average 1% toward its length. Example: with an average of 4 and a
        // new length of 14, the result is 0.99*4 + 0.01*14 = 3.96 + 0.14 = 4.10.
        float weight = 0.99f;
        avaragePathLength = weight * avaragePathLength + (1 - weight) * length;
    }

    /// <summary>
    /// Returns false when no path exists; in that case the current path, HasReachedDestination and
    /// the event stay unchanged.
    /// </summary>
    public bool SetDestination(Vector3 destination, bool ignorePathLength = false)          // To request path destination from Pathfinder.
    {
        // SetPath overwrites path even when no route exists, so the old path is kept here to
        // restore.
        Vector3[] oldPath = path;
        SetPath(destination);
        if (path != null)
        {
            HasReachedDestination = false;
            if (destinationChanged != null)
                destinationChanged();
            currentCell = Singleton<Grid>.Instance.CellFromWorldPoint(transform.position);
            // Idle passes ignorePathLength for its random walks, so they do not move the average.
            if (!ignorePathLength)
                AddPathLength(GetPathLength());
            return true;
        }
        else
        {
            path = oldPath;
            return false;
        }
    }

    private void Update()                                   // Path can only be followed in an update.
    {
        // HasReachedDestination only changes while a path exists. On arrival FollowPath clears the
        // path, so the flag stays true until the next SetDestination.
        if (path != null)
            HasReachedDestination = FollowPath();                  // In update, path is followed.

        if (path == null)
        {
            currentCell = Singleton<Grid>.Instance.CellFromWorldPoint(transform.position);
        }

        if (currentCell != null)
        {
            currentCell.agentOnCell = Time.time;
        }

        if(path != null)
        {
            if (path.Length > pathIndex)
            {
                // The cell the agent is heading toward is stamped as well as the one it is on,
                // 0.05 s earlier than now.
                Singleton<Grid>.Instance.CellFromWorldPoint(path[pathIndex]).agentOnCell = Time.time - 0.05f;
            }
        }
    }

    private bool FollowPath()                               // Path following for agents.
    {
        // Agent moves towards next point.

        #region Remaining Distance
        if (Mathf.Approximately(remainingDistance, 0))
        {
            if (pathIndex + 1 >= path.Length)
            {
                currentCell = Singleton<Grid>.Instance.CellFromWorldPoint(transform.position);
                path = null;
                return true;
            }

            // If the next point is at a different height, the agent is placed directly on it
            // instead of walking between the two heights.
            if (!Mathf.Approximately(path[pathIndex + 1].y, path[pathIndex].y))
                transform.position = path[pathIndex + 1];

            pathIndex++;
            // The agent's y is replaced by the target's y, so only horizontal distance counts
            // toward remainingDistance.
            remainingDistance = Vector3.Distance(new Vector3(transform.position.x, path[pathIndex].y, transform.position.z), path[pathIndex]);
            direction = (path[pathIndex] - transform.position).normalized;

            currentCell = Singleton<Grid>.Instance.CellFromWorldPoint(transform.position);
            currentCell.AddDirt(dirtyness, DirtType.Dirt);
        }
        #endregion

        // The step is clamped to what is left, so the agent never overshoots. Example: speed 2 and
        // deltaTime 0.02 give 0.04, but with 0.03 remaining it moves 0.03. remainingDistance then
        // reaches 0, which triggers the next point on the following frame.
        float moveDistance = Mathf.Min(speed * Time.deltaTime * speedMultiplier, remainingDistance);

        transform.Translate(direction * moveDistance, Space.World);                 // Move.
        // y is snapped to the current point's height, so the agent stays on that level.
        transform.position = new Vector3(transform.position.x, path[pathIndex].y, transform.position.z);
        // Turns toward the flattened direction at up to 550 degrees per second.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z)), 550 * Time.deltaTime);
        remainingDistance -= moveDistance;

        return false;
    }

    private void SetPath(Vector3 destination)               // Get path from Pathfinder.
    {
        path = Pathfinding.FindPath(transform.position, destination, true, staff);  // Generate path from current position to destination position.
        
        if (path != null)                           // If there is a path available.
        {
            if (path.Length > 1)
            {
                List<Vector3> p = new List<Vector3>(path);
                // Compares the first two points against the agent's position with y zeroed. A
                // negative dot product means the agent already lies between point 0 and point 1,
                // so point 0 is dropped to avoid walking backwards.
                Vector3 dif1 = path[0] - new Vector3(transform.position.x, 0, transform.position.z);
                Vector3 dif2 = path[1] - new Vector3(transform.position.x, 0, transform.position.z);
                if (Vector3.Dot(dif1, dif2) < 0)
                {
                    // When point 0 is dropped and the next point is at another height, the agent
                    // is moved onto that point.
                    if (!Mathf.Approximately(path[0].y, path[1].y))
                    {
                        transform.position = path[1];
                    }
                    p.RemoveAt(0);
                }

                // The last point is replaced by the destination clamped to the last cell's square,
                // shrunk 0.15 inside its half-size. Example: cellSize 1 gives 0.35, so for a last
                // cell at x 5, a destination at x 5.6 becomes 5.35.
                float gridMaxLength = Singleton<Grid>.Instance.cellSize * 0.5f - 0.15f;
                Vector3 lastCell = path[path.Length - 1];
                float x = Mathf.Clamp(destination.x, lastCell.x - gridMaxLength, lastCell.x + gridMaxLength);
                float z = Mathf.Clamp(destination.z, lastCell.z - gridMaxLength, lastCell.z + gridMaxLength);

                // lastCell comes from the untrimmed path, so this works even if removing point 0
                // left a single point.
                p.RemoveAt(p.Count - 1);
                p.Add(new Vector3(x, lastCell.y, z));
                path = p.ToArray();
            }
            


            pathIndex = 0;                          // Reset path index to 0.
            // Distance of the first leg, measured horizontally in the same way as in FollowPath.
            remainingDistance = Vector3.Distance(new Vector3(transform.position.x, path[0].y, transform.position.z), path[0]);                   // Calculate remaining distance to next point.
            direction = (path[pathIndex] - transform.position).normalized;
        }
    }

    /// <summary>
    /// Sum of segment lengths. A null or single-point path gives 0.
    /// </summary>
    private float GetPathLength()
    {
        if (path == null)
            return 0;
        float result = 0;
        for (int i = 0; i < path.Length - 1; i++)
        {
            result += Vector3.Distance(path[i], path[i + 1]);
        }
        return result;
    }
}
