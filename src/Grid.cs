/*
 * Manages a three-layer building grid. Each layer is a GridLayer: index 0 is the ground, index 1
 * sits one heightInterval up, and index 2 sits two intervals up and holds roof cells. Most queries
 * take a cell or world point, pick layer 0 or 1 through PositionToLayer, and forward the call to
 * that GridLayer. Each frame, Update projects the mouse onto the current floor to track the
 * hovered cell and moves the selector and grid overlay there. LayerUp and LayerDown step the view
 * between floors and the top roof. The class also rebuilds boundary fences and links stair ends
 * between floors.
 */
using UnityEngine;
using System.Collections.Generic;
using DialogueEditor;
using Enums;
using SceneLoader;
using RennoTo;
using System;

public class Grid : Singleton<Grid>, ISaveable
{
    public Vector2 gridWorldSize;
    public float cellSize;
    public LayerMask obstacleMask;

    /// <summary>
    /// Cell counts per axis, derived in Awake from gridWorldSize / cellSize; maxSize is their
    /// product.
    /// </summary>
    public int gridSizeX, gridSizeY;

    public Vector2Int MouseGridPosition { get; private set; }
    public Vector3 MouseWorldPosition { get; private set; }
    public int maxSize;

    public GameObject[] insideBlockPrefab;
    public GameObject maskCube;

    public FloorPainter painter;
    public GameObject roofPrefab;

    /// <summary>
    /// World units per cell along x, set in Awake.
    /// </summary>
    public float toGridSizeMult;
    public GameObject fence;

    public GameObject selector;
    public bool selectorIsActive;
    /// <summary>
    /// Spawned fences keyed by the midpoint of the edge they stand on; UpdateFences destroys and
    /// rebuilds all of them.
    /// </summary>
    Dictionary<Vector3, GameObject> fences = new Dictionary<Vector3, GameObject>();
    public bool fenceBesidesPath;

    public Renderer gridGraphic;
    /// <summary>
    /// SmoothDamp velocity and current alpha for the fading grid overlay.
    /// </summary>
    float gridGrapicRef;
    float gridAlpha;
    /// <summary>
    /// Kept at 0 or heightInterval by the clamps in LayerUp/LayerDown; currentLayer is the matching
    /// index, 0 or 1.
    /// </summary>
    public float currentHeight;
    public float heightInterval;
    public int currentLayer;
    public FloorSelector floorSelector;
    GridLayer[] gridLayer;
    /// <summary>
    /// Extra view step above layer 1: set by LayerUp when already on layer 1, it reveals the layer
    /// 2 roof.
    /// </summary>
    bool showTopRoof;
    public bool disableFences;
    /// <summary>
    /// Links between the bottom and top end cells of each placed stair, searched by
    /// GetOtherStairCell.
    /// </summary>
    List<StairPair> stairPairs = new List<StairPair>();
    ObjectPlacer placer;
    WallPlacer wallPlacer;

    protected override void Awake()
    {
        base.Awake();

        painter.grid = Grid.Instance;
        placer = GetComponent<ObjectPlacer>();
        wallPlacer = GetComponent<WallPlacer>();

        // Without a positive cell size and a non-zero world size, no layers are built and
        // gridLayer stays null. Example: a 20 x 20 world at cellSize 0.5 gives 40 x 40 cells and
        // maxSize 1600.
        if (cellSize > 0 && gridWorldSize != Vector2.zero)
        {
            gridSizeX = Mathf.RoundToInt(gridWorldSize.x / cellSize);
            gridSizeY = Mathf.RoundToInt(gridWorldSize.y / cellSize);
            maxSize = gridSizeX * gridSizeY;
            CreateGrid();
        }

        // With the numbers above: 20 / 40 = 0.5.
        toGridSizeMult = gridWorldSize.x / gridSizeX;
        floorSelector.ChangeFloor(0);
    }

    private void CreateGrid()
    {

        // All three layers share cell count and world size and differ only in their height offset.
        gridLayer = new GridLayer[3];
        gridLayer[0] = new GridLayer(new Vector2Int(gridSizeX, gridSizeY), gridWorldSize, 0, 1, placer);
        gridLayer[1] = new GridLayer(new Vector2Int(gridSizeX, gridSizeY), gridWorldSize, heightInterval, 1, placer);
        gridLayer[2] = new GridLayer(new Vector2Int(gridSizeX, gridSizeY), gridWorldSize, heightInterval * 2, 1, placer);
    }

    // Start is called before the first frame update
    void Start()
    {
        UpdateFences();
    }

    /// <summary>
    /// Pressing up on layer 1 keeps height and layer at their clamped maximum but sets showTopRoof,
    /// which RefreshLayer then applies to the layer 2 roof. ChangeFloor(1) is sent even when the
    /// clamp leaves the layer unchanged.
    /// </summary>
    public void LayerUp()
    {
        if (currentLayer == 1)
        {
            showTopRoof = true;
        }
        currentHeight = Mathf.Clamp(currentHeight + heightInterval, 0, heightInterval);
        currentLayer = Mathf.Clamp(currentLayer + 1, 0, 1);
        RefreshLayer();
        floorSelector.ChangeFloor(1);

    }

    /// <summary>
    /// Undoes LayerUp in reverse: if the top roof is showing, the first press only hides it and
    /// returns without changing the layer.
    /// </summary>
    public void LayerDown()
    {
        floorSelector.ChangeFloor(-1);
        if (showTopRoof)
        {
            showTopRoof = false;
            UpdateRoofVisablity();
            return;
        }
        currentHeight = Mathf.Clamp(currentHeight - heightInterval, 0, heightInterval);
        currentLayer = Mathf.Clamp(currentLayer - 1, 0, 1);
        RefreshLayer();
    }

    /// <summary>
    /// Three presses cover the deepest state (layer 1 with top roof): hide the roof, drop to layer
    /// 0, then a clamped no-op.
    /// </summary>
    public void ResetLayer()
    {
        for (int i = 0; i < 3; i++)
        {
            LayerDown();
        }
    }

    /// <summary>
    /// Layer 0 is never toggled. Layers 1 and up are hidden, then layers 1 through currentLayer are
    /// shown. Because currentLayer stops at 1, layer 2 is never made visible here.
    /// </summary>
    public void RefreshLayer()
    {
        GetComponent<WallPlacer>().CurrentHeightUpdate();
        UpdateRoofVisablity();

        for (int i = 1; i < gridLayer.Length; i++)
        {
            gridLayer[i].SetVisable(false);
        }

        for (int i = 1; i < currentLayer+1; i++)
        {
            gridLayer[i].SetVisable(true);
        }



    }

    private void Update()
    {
        placer.UpdatePlacer();
        if(Input.GetKeyDown(InputManager.Instance.keys[Keys.FloorUp]))
            LayerUp();
        if (Input.GetKeyDown(InputManager.Instance.keys[Keys.FloorDown]))
            LayerDown();

        // The plane sits at the shown floor's height, so hovering resolves to cells on the current
        // layer. If the ray misses the plane, both mouse properties keep last frame's values.
        Plane plane = new Plane(Vector3.up, Vector3.up * currentHeight);

        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        float distance = 0;

        if (plane.Raycast(mouseRay, out distance))
        {
            Vector3 worldPosition = mouseRay.GetPoint(distance);
            MouseWorldPosition = worldPosition;
            // The hit point is clamped to the grid bounds first, so an off-grid cursor maps to the
            // nearest edge cell.
            Vector2 gridPosition = CellFromWorldPoint(ClampWorldPositionInsideGrid(MouseWorldPosition)).gridPosition;
            MouseGridPosition = new Vector2Int((int)gridPosition.x, (int)gridPosition.y);
        }
        selector.SetActive(ObjectManager.placementMode == PlacementMode.LandBuying || selectorIsActive);

        // This lookup uses the unclamped MouseWorldPosition; the null check skips moving the
        // selector when no cell is found.
        GridCell cell = CellFromWorldPoint(MouseWorldPosition);
        if (selector != null && cell!=null)
        {
            selector.transform.position = cell.worldPosition + new Vector3(0, 0.05f, 0);
        }

        var worldBottomLeft = transform.position - Vector3.right * gridWorldSize.x / 2 - Vector3.forward * gridWorldSize.y / 2;
        var offset = cellSize / 2;
        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 3; y++)
            {
                Physics.CheckSphere(worldBottomLeft + Vector3.right * (x * cellSize + offset) + Vector3.forward * (y * cellSize + offset), offset, obstacleMask);
            }
        }
        // The overlay fades toward 0.075 alpha while any placement mode is active and toward 0
        // otherwise. unscaledDeltaTime keeps the fade running when the time scale is 0.
        gridAlpha = Mathf.SmoothDamp(gridAlpha, ObjectManager.placementMode != PlacementMode.None ? 0.075f : 0, ref gridGrapicRef, 0.05f, float.MaxValue, Time.unscaledDeltaTime);
        gridGraphic.material.SetColor("_GridColour", new Color(1, 1, 1, gridAlpha));
        // Lifted 0.05 above the floor, the same lift as the selector.
        gridGraphic.transform.position = Vector3.up * (currentHeight + 0.05f);

    }


    public GridCell GetCell(Vector2Int mouseGridPosition, int layer = 0)
    {
        return gridLayer[layer].GetCell(mouseGridPosition);
    }

    public GridCell GetCell(int x, int y, int layer = 0)
    {
        return gridLayer[layer].GetCell(x, y);
    }

    /// <summary>
    /// The layer comes from the cell's own height, not from a parameter.
    /// </summary>
    public List<GridCell> GetNeighbours(GridCell cell, bool includeDiagonals = false)
    {
        int layer = PositionToLayer(cell.worldPosition);
        return gridLayer[layer].GetNeighbours(cell, includeDiagonals);
    }

    public List<GridCell> GetNeighboursSimple(GridCell cell, bool includeDiagonals)
    {
        int layer = PositionToLayer(cell.worldPosition);
        return gridLayer[layer].GetNeighboursSimple(cell, includeDiagonals);
    }

    /// <summary>
    /// Returns true if any cell is already occupied; an empty list returns false.
    /// </summary>
    public bool Overlap(List<GridCell> cells)
    {
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i].occupied)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Reports a conflict when any cell's type differs from requiredType; for Floor, the cells must
    /// also be unoccupied. Example: requiring Floor on an occupied Floor cell returns true.
    /// </summary>
    public bool Overlap(List<GridCell> cells, itemType requiredType)
    {
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i].type != requiredType || (requiredType == itemType.Floor && cells[i].occupied))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Stamps every cell with the same type and objectID.
    /// </summary>
    public void SetOccupied(List<GridCell> nodes, itemType type, int objectID)
    {
        for (int i = 0; i < nodes.Count; i++)
        {
            nodes[i].occupied = true;
            nodes[i].type = type;
            nodes[i].objectID = objectID;
        }
    }

    /// <summary>
    /// Resets occupied and type but leaves objectID as it was.
    /// </summary>
    public void SetClear(GridCell[] nodes)
    {
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i].occupied = false;
            nodes[i].type = itemType.None;
        }
    }

    /// <summary>
    /// The layer is picked from worldPoint.y, so only layers 0 and 1 are reachable through this
    /// method.
    /// </summary>
    public GridCell CellFromWorldPoint(Vector3 worldPoint)
    {
        int layer = PositionToLayer(worldPoint);
        return gridLayer[layer].CellFromWorldPoint(worldPoint);
    }

    /// <summary>
    /// Clamps against half the world size, which matches world units when the grid is centred on
    /// the origin.
    /// </summary>
    public Vector3 ClampWorldPositionInsideGrid(Vector3 worldPosition)
    {
        float halvedSizeX = gridWorldSize.x / 2;
        float halvedSizeZ = gridWorldSize.y / 2;

        worldPosition.x = Mathf.Clamp(worldPosition.x, -halvedSizeX, halvedSizeX);
        worldPosition.z = Mathf.Clamp(worldPosition.z, -halvedSizeZ, halvedSizeZ);

        return worldPosition;
    }

    public GridCell GetRandomCell(int layer = 0)
    {
        return gridLayer[layer].GetRandomCell();
    }

    /// <summary>
    /// Random.Range with int bounds excludes 2, so the first try is layer 0 or 1. If that gives
    /// null or a cell outside the restaurant, the other layer is tried once and its result is
    /// returned as is, possibly null.
    /// </summary>
    public GridCell GetRandomCellInRestaurant(int layer = 0)
    {
        int rlayer = UnityEngine.Random.Range(0, 2);
        GridCell cell = gridLayer[rlayer].GetRandomCellInsideRestaurant();
        if (cell == null || !cell.insideRestaurant)
        {
            cell = gridLayer[rlayer == 1 ? 0 : 1].GetRandomCellInsideRestaurant();
        }
        return cell;
    }

    public Vector3 GetCorner(Vector3 worldPoint, int layer = 0)
    {
        return gridLayer[layer].GetCorner(worldPoint);
    }

    public void GetInsideBlocks(int layer = 0)
    {
        gridLayer[layer].GetInsideBlocks();
        GetRoof();
    }

    public void AddItem(Item item, Vector3 position)
    {
        AddCellStats(Grid.Instance.CellFromWorldPoint(position), item.stats);
    }
    /// <summary>
    /// Applies the negated stats at the same cell, so it cancels an earlier AddItem for the same
    /// item and position.
    /// </summary>
    public void RemoveItem(Item item, Vector3 position)
    {
        AddCellStats(Grid.Instance.CellFromWorldPoint(position), item.stats.Negative());
    }

    public void RemoveCellStats(GridCell cell, CellStats stats)
    {
        AddCellStats(cell, stats.Negative());
    }

    public void AddCellStats(GridCell cell, CellStats stats)
    {
        int layer = PositionToLayer(cell.worldPosition);
        gridLayer[layer].AddCellStats(cell, stats);
    }
    public void ChangeCellStats(GridCell cell, CellStats stats, int radius)
    {
        int layer = PositionToLayer(cell.worldPosition);
        gridLayer[layer].ChangeCellStats(cell, stats, radius);
    }

    #region fences

    /// <summary>
    /// Rebuilds all fences on layer 0. A cell is a fence source when it is land-owned, or when it
    /// is a Path and fenceBesidesPath is set. A fence goes on each edge toward an orthogonal
    /// neighbour that is not owned, not a path, and not occupied by anything other than a tree.
    /// </summary>
    public void UpdateFences()
    {
        // When disabled, existing fences are left in place.
        if (disableFences)
            return;

        foreach (KeyValuePair<Vector3, GameObject> fence in fences)
        {
            Destroy(fence.Value);
        }
        fences.Clear();

        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                if (!gridLayer[0].GetCell(x, y).landOwned && (gridLayer[0].GetCell(x, y).type != itemType.Path || !fenceBesidesPath))
                {
                    continue;
                }

                var neighbours = GetNeighboursSimple(gridLayer[0].GetCell(x, y), false);

                for (int i = 0; i < neighbours.Count; i++)
                {
                    // The neighbour must be neither owned nor a path, while the source is one of
                    // those, so each edge is reached from one side only and the midpoint keys stay
                    // unique for Add.
                    if (neighbours[i].landOwned || neighbours[i].type == itemType.Path || (neighbours[i].occupied && neighbours[i].type != itemType.Tree))
                    {
                        continue;
                    }

                    Vector3 edgeMidpoint = Vector3.Lerp(gridLayer[0].GetCell(x, y).worldPosition, neighbours[i].worldPosition, 0.5f);
                    // LookRotation faces from the neighbour toward the source cell, so -forward
                    // points outward, toward the neighbour.
                    Quaternion rotationQ = Quaternion.LookRotation(gridLayer[0].GetCell(x, y).worldPosition - neighbours[i].worldPosition);
                    Vector3 pos = edgeMidpoint + rotationQ * -Vector3.forward * 0.2f;

                    // The 0.2 outward offset is kept only when a solid wall stands on the edge;
                    // otherwise the fence sits on the midpoint itself.
                    if (!wallPlacer.ContainsSolidWall(edgeMidpoint))
                    {
                        pos = edgeMidpoint;
                    }
                    GameObject fenceObject = Instantiate(fence, pos, rotationQ);

                    fences.Add(edgeMidpoint, fenceObject);

                }
            }
        }


    }

    /// <summary>
    /// Compares the distance between two fences with the distance between points 0.5 ahead of each.
    /// If the points ahead are closer (the fences converge), the object is widened by x 1.2 and z
    /// 1.1; otherwise it is shrunk by x 0.8 and z 0.85.
    /// </summary>
    private void ScaleFence(Transform fence1, Transform fence2, GameObject fenceObject)
    {
        float fd = (fence1.transform.position - fence2.transform.position).sqrMagnitude;
        Vector3 pos = fence1.transform.position + fence1.transform.forward * 0.5f;
        Vector3 pos2 = fence2.transform.position + fence2.transform.forward * 0.5f;

        if (fd > (pos - pos2).sqrMagnitude)
        {
            fenceObject.transform.localScale = new Vector3(fenceObject.transform.localScale.x * 1.2f, fenceObject.transform.localScale.y, fenceObject.transform.localScale.z * 1.1f);
        }
        else
        {
            fenceObject.transform.localScale = new Vector3(fenceObject.transform.localScale.x * 0.8f, fenceObject.transform.localScale.y, fenceObject.transform.localScale.z * 0.85f);
        }
    }

    #endregion

    /// <summary>
    /// True when at least one layer 0 cell is inside the restaurant.
    /// </summary>
    public bool ExteriorBuild()
    {
        return gridLayer[0].InsideRestaurantCount() > 0;
    }

    /// <summary>
    /// Returns only 0 or 1; the 0.1 margin lets points just below a floor count as on it. Example
    /// with heightInterval 3: y 2.95 gives 0.05, so layer 1; y 2.85 gives -0.05, so layer 0.
    /// </summary>
    public int PositionToLayer(Vector3 position)
    {
        if (position.y + 0.1f - heightInterval < 0)
            return 0;

        return 1;

    }

    /// <summary>
    /// cells[0] must be on the ground layer. Every other footprint cell needs the layer 1 cell
    /// above it to be inside the restaurant and unoccupied; otherwise a hint is shown and placement
    /// is refused.
    /// </summary>
    public bool CanPlaceStairs(GridCell[] cells)
    {
        if (PositionToLayer(cells[0].worldPosition) != 0)
            return false;

        for (int i = 0; i < cells.Length; i++)
        {
            if (i == 0)
                continue;
            GridCell topGrid = gridLayer[1].GetCell((int)cells[i].gridPosition.x, (int)cells[i].gridPosition.y);
            if (!topGrid.insideRestaurant || topGrid.occupied)
            {
                PlacementHints.Instance.SetText("顶层空间不足");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Expects at least three cells, since cells[2] is indexed. The layer 1 cells above the
    /// footprint get their floor hidden and are claimed as occupied Stair cells, so Overlap treats
    /// them as taken.
    /// </summary>
    public void PlaceStairs(GridCell[] cells, ObjectInfo info)
    {

        for (int i = 0; i < cells.Length; i++)
        {
            gridLayer[1].HideFloorObject(new Vector2((int)cells[i].gridPosition.x, (int)cells[i].gridPosition.y), false);
            gridLayer[1].GetCell((int)cells[i].gridPosition.x, (int)cells[i].gridPosition.y).occupied = true;
            gridLayer[1].GetCell((int)cells[i].gridPosition.x, (int)cells[i].gridPosition.y).type = itemType.Stair;
        }
        // cells[2] is the ground-layer cell passed in, not its counterpart on layer 1.
        cells[2].walkable = true;

        // The bottom end is one step back from cells[0] along the stair object's -right. The top
        // end is one step past the layer 1 cell above cells[2] along +right; CellFromWorldPoint
        // resolves it on layer 1 by its height.
        GridCell lowerStair = CellFromWorldPoint(cells[0].worldPosition - info.obj.transform.right);
        GridCell topStair = CellFromWorldPoint(gridLayer[1].GetCell((int)cells[2].gridPosition.x, (int)cells[2].gridPosition.y).worldPosition + info.obj.transform.right);

        // If either end falls off the grid, the stair stays placed but unlinked.
        if (lowerStair == null || topStair == null)
            return;

        lowerStair.stairPos = true;

        topStair.stairPos = true;

        stairPairs.Add(new StairPair(lowerStair, topStair));

    }

    /// <summary>
    /// Mirrors PlaceStairs: frees and re-shows the layer 1 cells, makes cells[2] unwalkable, and
    /// clears the end-cell flags.
    /// </summary>
    public void RemoveStairs(GridCell[] cells, ObjectInfo info)
    {
        for (int i = 0; i < cells.Length; i++)
        {
            gridLayer[1].HideFloorObject(new Vector2((int)cells[i].gridPosition.x, (int)cells[i].gridPosition.y), true);
            gridLayer[1].GetCell((int)cells[i].gridPosition.x, (int)cells[i].gridPosition.y).occupied = false;
            gridLayer[1].GetCell((int)cells[i].gridPosition.x, (int)cells[i].gridPosition.y).type = itemType.None;
        }
        cells[2].walkable = false;

        GridCell lowerStair = CellFromWorldPoint(cells[0].worldPosition - info.obj.transform.right);
        GridCell topStair = CellFromWorldPoint(gridLayer[1].GetCell((int)cells[2].gridPosition.x, (int)cells[2].gridPosition.y).worldPosition + info.obj.transform.right);

        if (lowerStair == null || topStair == null)
            return;
        lowerStair.stairPos = false;

        topStair.stairPos = false;

        stairPairs.Remove(new StairPair(lowerStair, topStair));
    }

    /// <summary>
    /// Returns the first non-null GetOtherCell result across all pairs, else null.
    /// </summary>
    public GridCell GetOtherStairCell(GridCell cell)
    {
        for (int i = 0; i < stairPairs.Count; i++)
        {

            GridCell s = stairPairs[i].GetOtherCell(cell);
            if (s != null)
                return s;

        }
        return null;
    }

    /// <summary>
    /// A layer i+1 cell becomes roof when the cell below it is inside the restaurant and it is not,
    /// so a two-storey column gets its roof on layer 2. Roofs are then rebuilt for layers 1 and 2,
    /// and visibility is reapplied.
    /// </summary>
    private void GetRoof()
    {
        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                for (int i = 0; i < gridLayer.Length - 1; i++)
                {
                    bool top = gridLayer[i + 1].GetCell(x, y).insideRestaurant;
                    if (gridLayer[i].GetCell(x, y).insideRestaurant && !top)
                    {
                        gridLayer[i + 1].GetCell(x, y).isRoof = true;
                    }
                    else
                    {
                        gridLayer[i + 1].GetCell(x, y).isRoof = false;
                    }
                }

            }
        }
        GetComponent<RoofBuilder>().BuildRoof(gridLayer[1]);
        GetComponent<RoofBuilder>().BuildRoof(gridLayer[2]);
        UpdateRoofVisablity();
    }

    /// <summary>
    /// The layer 1 roof shows whenever the view is on layer 1; the layer 2 roof shows only while
    /// showTopRoof is set.
    /// </summary>
    private void UpdateRoofVisablity()
    {

        GetComponent<RoofBuilder>().SetVisablity(currentLayer >= 1, gridLayer[1]);
        GetComponent<RoofBuilder>().SetVisablity(showTopRoof, gridLayer[2]);
    }

    /// <summary>
    /// Only layers 0 and 1 are written; Load reads them back in the same order.
    /// </summary>
    public void Save(GameDataWriter writer)
    {
        gridLayer[0].Save(writer);
        gridLayer[1].Save(writer);

    }

    public void Load(GameDataReader reader)
    {
        gridLayer[0].Load(reader);
        gridLayer[1].Load(reader);
    }

}
