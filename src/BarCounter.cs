/*
 * Picks a mesh and a facing for a bar counter piece from the bar counter cells around its grid
 * cell. UpdateMeshAndRotation relies on the MeshFilter cached in Awake. With no counter neighbours
 * it resets to the Default mesh and keeps its rotation. With one it faces that neighbour, with two
 * in a line it faces the first, and with two at a corner it switches to the Two mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class BarCounter : MonoBehaviour
{
    public Mesh Default;
    public Mesh Two;

    public int numNeighbours;

    MeshFilter mesh;


    private void Awake()
    {
        mesh = GetComponent<MeshFilter>();
    }
    public void UpdateMeshAndRotation()
    {
        GridCell subjectCell = Singleton<Grid>.Instance.CellFromWorldPoint(transform.position);

        List<GridCell> neigbours = Singleton<Grid>.Instance.GetNeighbours(subjectCell);

        List<GridCell> barCouters = new List<GridCell>();
        //Get all neighbour barcounters
        for (int i = 0; i < neigbours.Count; i++)
        {
            if (neigbours[i].type == itemType.BarCounter)
            {
                barCouters.Add(neigbours[i]);
            }
        }

        // More than two neighbouring counters leave both mesh and rotation unchanged.
        if(barCouters.Count > 2)
        {
            return;
        }

        mesh.mesh = Default;
        if (barCouters.Count == 1)
        {
            transform.rotation = Quaternion.LookRotation(barCouters[0].worldPosition - Singleton<Grid>.Instance.CellFromWorldPoint(transform.position).worldPosition);
            
        }

        if (barCouters.Count == 2)
        {
            // Two neighbours that share an x or a y grid coordinate count as a straight run and
            // keep the Default mesh.
            if(barCouters[0].gridPosition.x == barCouters[1].gridPosition.x || barCouters[0].gridPosition.y == barCouters[1].gridPosition.y)
            {
                transform.rotation = Quaternion.LookRotation(barCouters[0].worldPosition - Singleton<Grid>.Instance.CellFromWorldPoint(transform.position).worldPosition);
                return;
            }

            mesh.mesh = Two;
            Vector3 middlePos = Vector3.Lerp(barCouters[0].worldPosition, barCouters[1].worldPosition, 0.5f);

            // Example: neighbours to the east and north put the midpoint diagonally north-east.
            // The look rotation points there, and the extra 225 degree yaw turns the corner mesh
            // to match.
            transform.rotation = Quaternion.LookRotation(middlePos - subjectCell.worldPosition, Vector3.up) * Quaternion.Euler(0, 225, 0);
        }

    }
}
