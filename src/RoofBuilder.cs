/*
 * Covers the roof cells of a grid layer with roof objects. BuildRoof clears the layer's roofs,
 * then each roof cell not yet covered seeds a rectangle found by GetSquare. GetSquare marks the
 * rectangle's cells hasRoof so later cells skip them, and CreateRoof spawns a prefab stretched
 * between its two corners. Roof objects are kept per layer so they can be cleared, shown or hidden
 * together. GetCellSave returns null outside the grid, so every scan treats the grid edge like a
 * non-roof cell.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoofBuilder : MonoBehaviour
{
    public GameObject roofPrefab;
    Dictionary<GridLayer, List<GameObject>> roofs = new Dictionary<GridLayer, List<GameObject>>();
    public Vector3[] poepkak;

    public void BuildRoof(GridLayer layer)
    {
        // Clearing first resets every hasRoof flag; without it, cells covered by the previous
        // build would be skipped.
        ClearRoof(layer);

        for (int x = 0; x < layer.gridSize.x; x++)
        {
            for (int y = 0; y < layer.gridSize.y; y++)
            {
                if (layer.GetCell(x, y).isRoof && !layer.GetCell(x, y).hasRoof)
                    CreateRoof(GetSquare(x, y, layer), layer);
            }
        }
    }

    private RoofCoordinates GetSquare(int xPos, int yPos, GridLayer layer)
    {
        Vector3 point1 = GetCellSave(xPos, yPos, layer).worldPosition;

        // Finds the largest square of roof cells growing in +x and +y from the seed, and (x, y)
        // becomes its far corner. For example, a 3 by 3 block gives size 3 and a corner two cells
        // up and to the right.
        int size = ExpandInSquare(new Vector2Int(xPos, yPos), new Vector2Int(1, 1), layer);
        int x = xPos + size - 1;
        int y = yPos + size - 1;

        GetCellSave(x, y,layer);
        Vector3 point2 = GetCellSave(x, y, layer).worldPosition;

        // innerSize is the square measured back from that corner, and it sets the strip width used
        // by the scans below.
        int innerSize = ExpandInSquare(new Vector2Int(x, y), new Vector2Int(-1, -1), layer);


        // Each scan counts how far a strip innerSize wide extends from the corner. The stop flag
        // is tested at the start of the next step, which is why the results use i - 1 and i - 2,
        // and why each scan runs two steps past the grid size: a strip across the whole grid
        // misses only on the step past its edge.
        bool foundRoof = false;
        // For example, if columns x-1 and x-2 are roofed across the strip but x-3 is not, the miss
        // is seen at i = 3 and the flag is read at i = 4. This gives positiveXEx = 3, which counts
        // column x itself.
        int positiveXEx = 0;
        for (int i = 0; i < layer.gridSize.x + 2; i++)
        {
            if (foundRoof)
            {
                positiveXEx = i - 1;
                break;
            }

            for (int yInner = 0; yInner < innerSize; yInner++)
            {
                GridCell cell = GetCellSave(x - i, y - yInner, layer);
                if (cell == null || !cell.isRoof)
                {
                    foundRoof = true;
                }
            }
        }

        foundRoof = false;
        // When scanning toward +x, negativeXEx is minus the number of extra columns beyond x. For
        // example, if x+1 and x+2 are roofed and x+3 is open, the result is -2.
        int negativeXEx = 0;
        for (int i = 0; i < layer.gridSize.x + 2; i++)
        {
            if (foundRoof)
            {
                negativeXEx = -(i - 2);
                break;
            }

            for (int yInner = 0; yInner < innerSize; yInner++)
            {
                GridCell cell = GetCellSave(x + i, y - yInner, layer);
                if (cell == null || !cell.isRoof)
                {
                    foundRoof = true;
                }
            }
        }

        foundRoof = false;
        int positiveYEx = 0;
        for (int i = 0; i < layer.gridSize.y + 2; i++)
        {
            if (foundRoof)
            {
                positiveYEx = (i - 1);
                break;
            }

            for (int xInner = 0; xInner < innerSize; xInner++)
            {
                GridCell cell = GetCellSave(x - xInner, y - i, layer);
                if (cell == null || !cell.isRoof)
                {
                    foundRoof = true;
                }
            }
        }

        foundRoof = false;
        int negativeYEx = 0;
        for (int i = 0; i < layer.gridSize.y + 2; i++)
        {
            if (foundRoof)
            {
                negativeYEx = -(i - 2);
                break;
            }

            for (int xInner = 0; xInner < innerSize; xInner++)
            {
                GridCell cell = GetCellSave(x - xInner, y + i, layer);
                if (cell == null || !cell.isRoof)
                {
                    foundRoof = true;
                }
            }
        }

        Vector3 corner = new Vector3(.5f,0,.5f);
        point2 += corner;



        // The longer axis wins, and ties go to the y strip. With the two examples above, the strip
        // spans 2 + 3 = 5 columns, from x+2 down to x-2, and each is marked hasRoof.
        if (Mathf.Abs(negativeXEx) + Mathf.Abs(positiveXEx) > Mathf.Abs(positiveYEx) + Mathf.Abs(negativeYEx))
        {
            for (int i = 0; i < Mathf.Abs(negativeXEx) + Mathf.Abs(positiveXEx); i++)
            {
                for (int Yinner = 0; Yinner < innerSize; Yinner++)
                {
                    GetCellSave(x - i - negativeXEx, y - Yinner, layer).hasRoof = true;
                }
            }

            // Point1 is always the corner with the larger x and z, and Point2 the smaller. Before
            // this, point2 was moved 0.5 in x and z to the corner cell's outer edge.
            return new RoofCoordinates(point2 - new Vector3(negativeXEx, 0, 0), point2 - new Vector3(positiveXEx, 0, innerSize));
        }
        else
        {
            for (int i = 0; i < Mathf.Abs(negativeYEx) + Mathf.Abs(positiveYEx); i++)
            {
                for (int Yinner = 0; Yinner < innerSize; Yinner++)
                {
                    GetCellSave(x - Yinner, y - i - negativeYEx, layer).hasRoof = true;
                }
            }

            return new RoofCoordinates(point2 - new Vector3(0,0, negativeYEx), point2 - new Vector3(innerSize, 0, positiveYEx));
        }
    }

    private int ExpandInSquare(Vector2Int startingPoint, Vector2Int direction, GridLayer layer)
    {
        // Tries squares of growing size from startingPoint toward direction; size k checks the k
        // by k block, and the last fully roofed size is returned. Size 0 checks nothing, and sizes
        // stay below gridSize.x.
        int maxSize = 0;

        direction.x = (int)Mathf.Sign(direction.x);
        direction.y = (int)Mathf.Sign(direction.y);

        bool foundRoof = false;
        for (int checkingSize = 0; checkingSize < layer.gridSize.x; checkingSize++)
        {
            for (int x = 0; x < checkingSize; x++)
            {
                for (int y = 0; y < checkingSize; y++)
                {
                    GridCell cell = GetCellSave(startingPoint.x + x * direction.x, startingPoint.y + y * direction.y, layer);

                    if (cell == null || !cell.isRoof)
                    {
                        foundRoof = true;
                    }
                }
            }

            if (foundRoof)
                break;

            maxSize = checkingSize;
        }

        return maxSize;
    }

    private void CreateRoof(RoofCoordinates coordinates, GridLayer layer)
    {
        RoofGenerator go = GameObject.Instantiate(roofPrefab).GetComponent<RoofGenerator>();

        Vector3 path = (coordinates.Point1 - coordinates.Point2).normalized;

        // Each roof is pushed outward on every side by a random 0.07 to 0.09, so neighbouring
        // roofs differ slightly in size.
        float radius = 0.09f - UnityEngine.Random.Range(0f, .02f);

        go.transform.position = coordinates.Point1 + Vector3.right * radius + Vector3.forward * radius;
        go.P2Transform.position = coordinates.Point2 - Vector3.right * radius - Vector3.forward * radius;

        if (!roofs.ContainsKey(layer))
        {
            roofs.Add(layer, new List<GameObject>());
        }

        roofs[layer].Add(go.gameObject);
    }

    private void ClearRoof(GridLayer layer)
    {
        if (!roofs.ContainsKey(layer))
            return;

        for (int i = roofs[layer].Count - 1; i >= 0; i--)
        {
            GameObject.Destroy(roofs[layer][i]);
        }

        for (int x = 0; x < layer.gridSize.x; x++)
        {
            for (int y = 0; y < layer.gridSize.y; y++)
            {
                GetCellSave(x,y, layer).hasRoof = false;
            }
        }

        roofs[layer].Clear();
    }

    public void SetVisablity(bool value, GridLayer layer)
    {
        if (!roofs.ContainsKey(layer))
            return;

        for (int i = 0; i < roofs[layer].Count; i++)
        {
            roofs[layer][i].SetActive(value);
        }
        
    }

    private GridCell GetCellSave(int x, int y, GridLayer layer)
    {
        // Clamping changes only out-of-range coordinates, which is how they are detected and
        // turned into null.
        int checkX = Mathf.Clamp(x, 0, layer.gridSize.x - 1);
        int checkY = Mathf.Clamp(y, 0, layer.gridSize.y - 1);

        if (checkX != x || checkY != y)
            return null;

        return layer.GetCell(x, y);
    }

    private void OnDrawGizmos()
    {
        // Draws a unit cube at each position in poepkak in the editor scene view.
        if (poepkak == null)
            return;

        for (int i = 0; i < poepkak.Length; i++)
        {
            Gizmos.DrawCube(poepkak[i],Vector3.one);
        }
    }
}
