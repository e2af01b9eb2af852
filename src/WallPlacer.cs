/*
 * Lets the player draw straight runs of walls on a grid, turn existing walls into doors or
 * windows, delete walls for a partial refund, and save or load the layout. Update reads the
 * current placement mode each frame. It keeps a list of pending wall centres and a matching list
 * of preview objects, and commits them on mouse release. Placed walls, pillars, doors and windows
 * live in dictionaries keyed by world position. Every change to a wall updates the neighbour links
 * that block movement between grid cells, then re-runs the grid's inside detection so walls can
 * face and paint themselves, and refreshes the corner pillars.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WallPlacer : MonoBehaviour, ISaveable
{
    public SoundDef PlaceWall;
    public SoundDef PlaceWindow;
    /// <summary>
    /// Cached in Awake from the same GameObject; all cell lookups and snapping go through it.
    /// </summary>
    Grid grid;
    /// <summary>
    /// Marker that follows the snapped drag end while in wall mode; its position also drives the
    /// line shader and the price label.
    /// </summary>
    public Transform end;
    public GameObject wallPrefab;
    public GameObject door;
    public GameObject window;
    public GameObject ghostWall;
    public Material ghostMaterial;
    public Text price;
    public float wallPrice;



    /// <summary>
    /// Grid corner snapped under the cursor while the button is up; it becomes the fixed start of a
    /// drag once the button is held.
    /// </summary>
    Vector3 mouseDownPosition;

    public GameObject correctionPillar;

    public Renderer lines;
    public Texture wallNormal;
    public Texture wallPaper;
    public Texture wallBrick;

    public Color brickColor;
    public Color wallpaperColor;


    /// <summary>
    /// Set during a drag to record whether the run goes along x (true) or along z (false);
    /// UpdateCubes uses it to rotate the previews.
    /// </summary>
    bool placeWall;
    bool horizontal;
    /// <summary>
    /// Preview instances of the current door and window prefabs, shown over a hovered wall in door
    /// or window mode and rebuilt when the prefab changes.
    /// </summary>
    GameObject doorObject;
    GameObject windowObject;
    /// <summary>
    /// Placed wall currently hidden under the door or window preview; it is re-shown when the
    /// cursor moves to another wall or the mode changes.
    /// </summary>
    private GameObject tempWall;
    public WallPainter painter;

    /// <summary>
    /// When set, PlaceIsFree uses a looser land-ownership test in place of requiring owned land or
    /// path on both sides.
    /// </summary>
    public bool ignoreFences = false;
    public GameObject[] windowPrefabs;
    public GameObject[] doorPrefabs;
    public GameObject staffDoor;
    /// <summary>
    /// Centres of the wall segments in the current drag, already filtered by PlaceIsFree; tempWalls
    /// holds one preview object per entry in the same order.
    /// </summary>
    List<Vector3> positions = new List<Vector3>();
    List<GameObject> tempWalls = new List<GameObject>();
    /// <summary>
    /// Every placed wall, door and window object keyed by its segment centre; doors and windows
    /// replace the wall object under the same key.
    /// </summary>
    Dictionary<Vector3, GameObject> walls = new Dictionary<Vector3, GameObject>();
    /// <summary>
    /// Corner pillars keyed by corner position, created only where exactly two perpendicular
    /// segments meet.
    /// </summary>
    Dictionary<Vector3, GameObject> pilars = new Dictionary<Vector3, GameObject>();
    /// <summary>
    /// Prefab names of placed doors and windows keyed by position, kept so Save can write them and
    /// Load can pick the matching prefab.
    /// </summary>
    Dictionary<Vector3, string> doors = new Dictionary<Vector3, string>();
    Dictionary<Vector3, string> windows = new Dictionary<Vector3, string>();

    void Awake()
    {
        grid = GetComponent<Grid>();
    }

    private void Start()
    {
        doorObject = Instantiate(door);
        windowObject = Instantiate(window);
    }

    void Update()
    {
        if (ObjectManager.placementMode == PlacementMode.Edit)
        {
            GameObject obj = MouseInput.GetObject();
            if (walls.ContainsValue(obj))
            {
                OutlineManager.instance.AddColorObject(obj, Color.red * 0.5f);
            }
        }


        // Maps world x and z from the range -15..15 to 0..1 for the line shader; for example a
        // marker at x = 0 gives 0.5, which the shader receives as 1 - 0.5.
        float x = (end.position.x + 15) / 30;
        float y = (end.position.z + 15) / 30;      
        lines.material.SetVector("_MousePosition", new Vector4(1 - x, 1 - y, 0, 0));
        // Lines are hidden by default each frame; wall mode sets a non-zero width further down.
        lines.material.SetFloat("_Width", 0);

        lines.transform.position = Vector3.up * (Grid.Instance.currentHeight + 0.05f);

        price.transform.position = CameraControlls.Instance.cam.WorldToScreenPoint(end.transform.position + Vector3.up * 3);
        // The price label is hidden every frame and only re-enabled by land buying or by a
        // non-empty wall drag below.
        price.gameObject.SetActive(false);
        price.transform.localScale = Vector3.one * 1f;
        if (ObjectManager.placementMode == PlacementMode.LandBuying)
        {
            if (grid.CellFromWorldPoint(grid.MouseWorldPosition) != null)
            {
                // Only unowned cells show a land price; owned cells leave the label hidden.
                if (grid.CellFromWorldPoint(grid.MouseWorldPosition).landOwned == false)
                {
                    price.gameObject.SetActive(true);
                    price.text = "-5";
                    price.transform.position = CameraControlls.Instance.cam.WorldToScreenPoint(grid.CellFromWorldPoint(grid.MouseWorldPosition).worldPosition + Vector3.up);
                    price.transform.localScale = Vector3.one * 0.75f;
                }
            }
        }

        // Leaving wall mode drops any pending segments, and the count check below then destroys
        // their previews through UpdateCubes.
        if (ObjectManager.placementMode != PlacementMode.Wall)
        {
            positions.Clear();
        }

        if (tempWalls.Count != positions.Count)
        {
            UpdateCubes();
        }

        // On release, a drag whose pending centres hit an existing wall is abandoned and placement
        // mode is reset to None; otherwise the run is paid for and built.
        if (Input.GetMouseButtonUp(0))
        {
            bool containsDoor = false;
            for (int i = 0; i < positions.Count; i++)
            {
                if (walls.ContainsKey(positions[i]))
                {
                    containsDoor = true;
                    break;
                }
            }
            if (!containsDoor)
            {
                if (tempWalls.Count > 0)
                {
                    // The cast applies to wallPrice alone before multiplying, so with wallPrice
                    // 2.5 and 4 segments the charge is 2 * 4 = 8. Nothing is built if SpendMoney
                    // refuses.
                    if (MoneyManager.Instance.SpendMoney(end.transform.position + Vector3.up * 3, (int)wallPrice * tempWalls.Count, MoneyType.Other))
                    {
                        if (Audio.Instance != null) Audio.Instance.Play(PlaceWall);
                        for (int i = 0; i < tempWalls.Count; i++)
                        {
                            Destroy(tempWalls[i].gameObject);
                        }
                        for (int i = 0; i < positions.Count; i++)
                        {
                            // Inside detection is skipped per wall and run once afterwards for the
                            // first segment's layer, since every segment of a drag is at the same
                            // height.
                            AddWall(positions[i], false);
                        }
                        if (positions.Count > 0) GetInsideBlocks(PositionToLayer(positions[0]));
                        tempWalls.Clear();
                    }
                }
                // Cleared on release even when the charge fails, so a refused drag leaves nothing
                // pending.
                positions.Clear();
            }
            else
            {
                ObjectManager.Instance.SetPlacementMode(PlacementMode.None);
            }


        }

        if (Input.GetMouseButtonDown(0))
        {
            if (ObjectManager.placementMode == PlacementMode.Edit)
            {
                GameObject obj = MouseInput.GetObject();
                // Clicking a placed wall, door or window in edit mode removes it: the dictionary
                // entry goes first so the pillar refresh sees the gap, then neighbour links are
                // reopened, inside detection reruns and subscribers to removeWall are told.
                if (walls.ContainsValue(obj))
                {
                    walls.Remove(obj.transform.position);
                    UpdatePillars(obj.transform.position);
                    Destroy(obj);
                    RemoveNeighboursToIgnore(obj.transform.position);
                    GetInsideBlocks(PositionToLayer(obj.transform.position));
                    removeWall(obj.transform.position);
                    // Refund is 70 percent of the wall price truncated to int; a price of 10
                    // returns 7.
                    MoneyManager.Instance.ReceiveMoney(obj.transform.position, (int)(wallPrice * 0.7f), MoneyType.Other);
                    Pathfinding.ResetCache();
                    if (doors.ContainsKey(obj.transform.position)) doors.Remove(obj.transform.position);
                    if (Pathfinding.instance.staffDoors.Contains(obj.transform.position)) Pathfinding.instance.staffDoors.Remove(obj.transform.position);
                    if (windows.ContainsKey(obj.transform.position)) windows.Remove(obj.transform.position);
                }
            }

        }

        // In door or window mode the hovered wall is hidden and the preview is laid over it with
        // the same pose, then RotateWall turns and paints the preview like a real wall.
        if (ObjectManager.placementMode == PlacementMode.Door || ObjectManager.placementMode == PlacementMode.Window)
        {
            GameObject obj = MouseInput.GetObject();
            if (walls.ContainsValue(obj))
            {
                if (obj != tempWall && tempWall != null)
                {
                    tempWall.SetActive(true);
                }

                tempWall = obj;

                if (tempWall != null) ObjectManager.Instance.MoveObjectToLayer(tempWall);
                obj.SetActive(false);
                if (ObjectManager.placementMode == PlacementMode.Door)
                {
                    doorObject.SetActive(true);
                    doorObject.transform.position = obj.transform.position;
                    doorObject.transform.rotation = obj.transform.rotation;
                    RotateWall(doorObject);
                }
                else
                {
                    windowObject.SetActive(true);
                    windowObject.transform.position = obj.transform.position;
                    windowObject.transform.rotation = obj.transform.rotation;
                    RotateWall(windowObject);
                }

            }
            // A click commits only when the ray hits the preview itself, which sits where the
            // hidden wall was; the hidden wall is destroyed and replaced by a real door or window
            // at its position.
            if (Input.GetMouseButtonDown(0))
            {
                if (tempWall != null)
                {
                    if (obj == doorObject || obj == windowObject)
                    {
                        Destroy(tempWall);
                        if (Pathfinding.instance.staffDoors.Contains(tempWall.transform.position))
                            Pathfinding.instance.staffDoors.Remove(tempWall.transform.position);

                        if (ObjectManager.placementMode == PlacementMode.Door)
                        {
                            if (Audio.Instance != null) Audio.Instance.Play(PlaceWall);
                            AddDoor(tempWall.transform.position);
                            doorObject.SetActive(false);
                        }
                        else if (ObjectManager.placementMode == PlacementMode.Window)
                        {
                            if (Audio.Instance != null) Audio.Instance.Play(PlaceWall);
                            AddWindow(tempWall.transform.position);
                            windowObject.SetActive(false);
                        }
                        // Each door or window placement ends the mode, so placing another needs
                        // DoorPlacement or WindowPlacement again.
                        ObjectManager.Instance.SetPlacementMode(PlacementMode.None);
                    }
                }
            }
        }
        else
        {
            // Outside door and window mode both previews are hidden and any wall hidden under them
            // is shown again.
            windowObject.SetActive(false);
            doorObject.SetActive(false);
            if (tempWall != null) tempWall.SetActive(true);
        }

        if (ObjectManager.placementMode == PlacementMode.Wall)
        {
            end.gameObject.SetActive(true);
            lines.material.SetFloat("_Width", 0.01f);
            if (tempWalls.Count > 0)
            {
                price.gameObject.SetActive(true);
                price.text = "-" + (tempWalls.Count * wallPrice).ToString();
            }




            // While held, the drag end snaps to whole cells along whichever axis has the larger
            // mouse movement, so a run is always a straight line; a diagonal pull with dx = dz
            // falls to the z branch.
            if (Input.GetMouseButton(0))
            {
                float dx = grid.MouseWorldPosition.x - mouseDownPosition.x;
                float dz = grid.MouseWorldPosition.z - mouseDownPosition.z;

                // Rounds the raw mouse offset to a multiple of cellSize; with cellSize 1 and dx =
                // 2.6 the marker goes 3 cells along x.
                float xx = Mathf.RoundToInt(dx / grid.cellSize) * grid.cellSize;
                float zz = Mathf.RoundToInt(dz / grid.cellSize) * grid.cellSize;

                if (Mathf.Abs(dx) > Mathf.Abs(dz))
                {
                    Vector3 worldPos = mouseDownPosition + new Vector3(xx, 0, 0);

                    end.position = worldPos + Vector3.up * Grid.Instance.currentHeight;
                    horizontal = true;
                }
                else
                {
                    Vector3 worldPos = mouseDownPosition + new Vector3(0, 0, zz);

                    end.position = worldPos + Vector3.up * Grid.Instance.currentHeight;
                    horizontal = false;
                }

                UpdatePositions(mouseDownPosition, dx, dz);
                UpdateCubes();


            }
            else
            {
                // The start corner is frozen while the camera rotates so the drag origin does not
                // jump with the view.
                if (CameraControlls.Instance.rotating == false)
                {
                    mouseDownPosition = grid.GetCorner(grid.ClampWorldPositionInsideGrid(grid.MouseWorldPosition), 0);
                }
                end.position = mouseDownPosition + Vector3.up * Grid.Instance.currentHeight;
            }
        }
        else
        {
            end.gameObject.SetActive(false);
        }


        // Previews are outlined in translucent white and set to cast shadows only, which keeps
        // them apart from placed walls.
        for (int i = 0; i < tempWalls.Count; i++)
        {
            OutlineManager.instance.AddColorObject(tempWalls[i], new Color(1, 1, 1, 0.75f));
            tempWalls[i].GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
        }
    }

    /// <summary>
    /// Hides walls and pillars above the current floor; with heightInterval 3 and currentLayer 0,
    /// anything at y 3 or higher is turned off while y 0 stays visible.
    /// </summary>
    public void CurrentHeightUpdate()
    {
        foreach (KeyValuePair<Vector3, GameObject> pair in walls)
        {
            pair.Value.SetActive(pair.Key.y > grid.currentLayer * grid.heightInterval ? false : true);
        }
        foreach (KeyValuePair<Vector3, GameObject> pair in pilars)
        {
            pair.Value.SetActive(pair.Key.y > grid.currentLayer * grid.heightInterval ? false : true);
        }
    }

    /// <summary>
    /// Grows or shrinks the preview pool to match positions, destroying surplus objects from the
    /// end, then lays each preview on its centre slightly below it and turns it to the drag axis.
    /// </summary>
    void UpdateCubes()
    {
        while (tempWalls.Count < positions.Count)
        {
            GameObject wall = Instantiate(wallPrefab);
            tempWalls.Add(wall);
        }
        while (tempWalls.Count > positions.Count)
        {
            GameObject wall = tempWalls[tempWalls.Count - 1];
            tempWalls.Remove(wall);
            Destroy(wall);
        }

        for (int i = 0; i < positions.Count; i++)
        {
            tempWalls[i].transform.position = positions[i] - Vector3.up * 0.001f;
            if (horizontal)
            {
                tempWalls[i].transform.eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                tempWalls[i].transform.eulerAngles = new Vector3(0, 90, 0);
            }
        }
    }

    /// <summary>
    /// Rebuilds positions from segment centres along the drag axis, starting half a cell from the
    /// start corner and raised to the current height. With cellSize 1, start x 0 and dx 2.6 the
    /// loop runs 3 times, testing x = 0.5, 1.5 and 2.5. Centres already walled or rejected by
    /// PlaceIsFree are skipped but still stepped over.
    /// </summary>
    void UpdatePositions(Vector3 start, float dx, float dz)
    {
        positions.Clear();


        if (Mathf.Abs(dx) > Mathf.Abs(dz))
        {
            start = start + new Vector3(grid.cellSize / 2 * Mathf.Sign(dx), Grid.Instance.currentHeight, 0);

            for (int i = 0; i < Mathf.Abs(Mathf.RoundToInt(dx / grid.cellSize)); i++)
            {
                if (!walls.ContainsKey(start) && PlaceIsFree(start))
                {
                    positions.Add(start);
                }

                start = start + new Vector3(grid.cellSize * Mathf.Sign(dx), 0, 0);
            }
        }
        else
        {
            start = start + new Vector3(0, Grid.Instance.currentHeight, grid.cellSize / 2 * Mathf.Sign(dz));
            for (int i = 0; i < Mathf.Abs(Mathf.RoundToInt(dz / grid.cellSize)); i++)
            {
                if (!walls.ContainsKey(start) && PlaceIsFree(start))
                {
                    positions.Add(start);
                }

                start = start + new Vector3(0, 0, grid.cellSize * Mathf.Sign(dz));
            }
        }
    }

    /// <summary>
    /// Raised with the position of a wall removed in edit mode.
    /// </summary>
    public delegate void RemoveWallDelegate(Vector3 pos);
    public event RemoveWallDelegate removeWall;

    /// <summary>
    /// Creates and registers a wall, blocks movement across it and, unless told not to, reruns
    /// inside detection for its layer. It then refreshes fences and the pillars of every placed
    /// wall, so each call costs time in proportion to the wall count. Adding a position that is
    /// already a key throws from Dictionary.Add.
    /// </summary>
    public void AddWall(Vector3 wallPosition, bool checkInsideBlocks = true)
    {


        Quaternion rotation = IsVertical(wallPosition) == true ? Quaternion.Euler(0, 90, 0) : Quaternion.identity;
        GameObject newWall = Instantiate(wallPrefab, wallPosition, rotation);

        walls.Add(wallPosition, newWall);

        AddNeighbourToIgnore(wallPosition);
        if (checkInsideBlocks) GetInsideBlocks(PositionToLayer(wallPosition));
        grid.UpdateFences();

        foreach (KeyValuePair<Vector3, GameObject> pair in walls)
        {
            UpdatePillars(pair.Key);
        }
    }

    /// <summary>
    /// Reopens movement across the position first, then records the door's prefab name; if a wall
    /// sits there the door object takes its place in walls, so ContainsSolidWall has to check doors
    /// to tell them apart.
    /// </summary>
    public void AddDoor(Vector3 doorPosition)
    {
        RemoveNeighboursToIgnore(doorPosition);
        Quaternion rotation = IsVertical(doorPosition) == true ? Quaternion.Euler(0, 90, 0) : Quaternion.identity;
        GameObject newDoor = Instantiate(door, doorPosition, rotation);

        // The key is read back from the new instance's position, which equals doorPosition since
        // it was created there.
        if (!doors.ContainsKey(newDoor.transform.position)) doors.Add(newDoor.transform.position, door.name);
        else doors[newDoor.transform.position] = door.name;

        GetInsideBlocks(PositionToLayer(doorPosition));

        if (walls.ContainsKey(doorPosition) == true)
        {
            Destroy(walls[doorPosition]);
            walls[doorPosition] = newDoor;
        }

        // A door replaces any window recorded at the same spot, so each position holds at most one
        // of the two.
        if (windows.ContainsKey(doorPosition)) windows.Remove(doorPosition);





        RotateWall(newDoor);

        Pathfinding.ResetCache();

        // Staff doors are found by matching prefab names and their positions are handed to
        // pathfinding.
        if (door.name == staffDoor.name)
        {
            Pathfinding.instance.staffDoors.Add(doorPosition);
        }
    }

    /// <summary>
    /// Unlike AddDoor this leaves the neighbour links blocked, so a window keeps stopping movement
    /// like a solid wall. It also clears any door record at the position.
    /// </summary>
    public void AddWindow(Vector3 windowPosition)
    {
        Quaternion rotation = IsVertical(windowPosition) == true ? Quaternion.Euler(0, 90, 0) : Quaternion.identity;
        GameObject newWindow = Instantiate(window, windowPosition, rotation);

        RotateWall(newWindow);

        if (!windows.ContainsKey(windowPosition)) windows.Add(windowPosition, window.name);
        else windows[windowPosition] = window.name;

        if (walls.ContainsKey(windowPosition) == true)
        {
            Destroy(walls[windowPosition]);
            walls[windowPosition] = newWindow;
        }

        if (doors.ContainsKey(windowPosition)) doors.Remove(windowPosition);
    }

    /// <summary>
    /// Swaps the window prefab, rebuilds the hidden preview from it and enters window mode; the
    /// chosen prefab is also what AddWindow instantiates afterwards.
    /// </summary>
    public void WindowPlacement(GameObject window)
    {
        this.window = window;
        Destroy(windowObject);
        windowObject = Instantiate(window);
        windowObject.SetActive(false);
        ObjectManager.Instance.SetPlacementMode(PlacementMode.Window);
    }

    public void DoorPlacement(GameObject door)
    {
        this.door = door;
        Destroy(doorObject);
        doorObject = Instantiate(door);
        doorObject.SetActive(false);
        ObjectManager.Instance.SetPlacementMode(PlacementMode.Door);
    }

    /// <summary>
    /// A wall whose centre x is a whole multiple of cellSize runs along z. With cellSize 1, a
    /// centre at (2, 0, 3.5) is vertical and one at (2.5, 0, 3) is horizontal.
    /// </summary>
    bool IsVertical(Vector3 wallPosition)
    {
        if (wallPosition.x % grid.cellSize != 0)
        {
            return false;
        }
        return true;
    }


    public bool HasDoor()
    {
        return doors.Count > 0;
    }

    public bool IsWall(GameObject obj)
    {
        return walls.ContainsValue(obj);
    }

    /// <summary>
    /// Tests the two cells on either side of a segment, first at wall height and then on the
    /// ground. It fails off the grid, when both sides hold the same object so the wall would cut
    /// through it, or when a side is neither owned land nor path. Above half a floor height, such
    /// as y 3 with heightInterval 3, one side must also be inside the building.
    /// </summary>
    public bool PlaceIsFree(Vector3 wallPosition)
    {
        float halfSize = grid.cellSize / 2f;
        Vector3 offset = IsVertical(wallPosition) ? Vector3.right : Vector3.forward;
        Vector3 positive = wallPosition + offset * halfSize;
        Vector3 negative = wallPosition - offset * halfSize;
        GridCell cell = grid.CellFromWorldPoint(positive);
        GridCell cell2 = grid.CellFromWorldPoint(negative);

        if (cell == null || cell2 == null)
        {
            return false;
        }

        // Land ownership and path type are read from the ground cells, while occupancy uses the
        // cells at the wall's own height.
        positive.y = 0;
        negative.y = 0;
        GridCell positiveCell = grid.CellFromWorldPoint(positive);
        GridCell negativeCell = grid.CellFromWorldPoint(negative);
        bool isFree = (!(cell.occupied && cell2.occupied) || cell.objectID != cell2.objectID) && (((positiveCell.landOwned || positiveCell.type == itemType.Path) && (negativeCell.landOwned || negativeCell.type == itemType.Path)));
        if (ignoreFences)
        {
            isFree = (!(cell.occupied && cell2.occupied) || cell.objectID != cell2.objectID) && (((positiveCell.landOwned || positiveCell.type == itemType.Path || negativeCell.landOwned || negativeCell.type == itemType.Path) && positiveCell.landOwned)) || negativeCell.landOwned;
        }

        // Shows a placement hint whenever the land and occupancy test fails, before the upper
        // floor rule is applied.
        if (!isFree) PlacementHints.Instance.SetText("土地尚未拥有");
        if (wallPosition.y > grid.heightInterval * 0.5f)
        {
            if (isFree)
            {
                isFree = positiveCell.insideRestaurant || negativeCell.insideRestaurant;
            }
        }
        return isFree;
    }

    /// <summary>
    /// Reopens movement across a segment by clearing the ignore links between the three cells on
    /// each side, straight across and diagonal, that AddNeighbourToIgnore set.
    /// </summary>
    private void RemoveNeighboursToIgnore(Vector3 wallPosition)
    {
        int layer = PositionToLayer(wallPosition);
        GridCell cell0 = null;
        GridCell cell1 = null;
        GridCell cell2 = null;
        GridCell cell3 = null;
        GridCell cell4 = null;
        GridCell cell5 = null;

        if (IsVertical(wallPosition))
        {
            cell0 = grid.CellFromWorldPoint(wallPosition + new Vector3(grid.cellSize / 2, 0, 0));
            cell1 = grid.CellFromWorldPoint(wallPosition + new Vector3(grid.cellSize / 2, 0, grid.cellSize));
            cell2 = grid.CellFromWorldPoint(wallPosition + new Vector3(grid.cellSize / 2, 0, -grid.cellSize));
            cell3 = grid.CellFromWorldPoint(wallPosition + new Vector3(-grid.cellSize / 2, 0, 0));
            cell4 = grid.CellFromWorldPoint(wallPosition + new Vector3(-grid.cellSize / 2, 0, grid.cellSize));
            cell5 = grid.CellFromWorldPoint(wallPosition + new Vector3(-grid.cellSize / 2, 0, -grid.cellSize));
        }
        else
        {
            cell0 = grid.CellFromWorldPoint(wallPosition + new Vector3(0, 0, grid.cellSize / 2));
            cell1 = grid.CellFromWorldPoint(wallPosition + new Vector3(grid.cellSize, 0, grid.cellSize / 2));
            cell2 = grid.CellFromWorldPoint(wallPosition + new Vector3(-grid.cellSize, 0, grid.cellSize / 2));

            cell3 = grid.CellFromWorldPoint(wallPosition + new Vector3(0, 0, -grid.cellSize / 2));
            cell4 = grid.CellFromWorldPoint(wallPosition + new Vector3(grid.cellSize, 0, -grid.cellSize / 2));
            cell5 = grid.CellFromWorldPoint(wallPosition + new Vector3(-grid.cellSize, 0, -grid.cellSize / 2));
        }

        // Cell0 and cell3 are the cells directly across the segment; cell1, cell2, cell4 and cell5
        // are their neighbours along the segment, so diagonal steps past it are cleared too.
        RemoveNeighboursToIgnore(cell0, cell3);
        RemoveNeighboursToIgnore(cell0, cell4);
        RemoveNeighboursToIgnore(cell0, cell5);

        RemoveNeighboursToIgnore(cell1, cell3);
        RemoveNeighboursToIgnore(cell2, cell3);

        // Collinear neighbours one cell along and the four perpendicular walls at the segment's
        // ends can share some of the pairs just cleared, so each solid one re-adds its own links
        // to keep them blocked.
        if (IsVertical(wallPosition))
        {
            if (ContainsSolidWall(wallPosition + new Vector3(0, 0, grid.cellSize)) == true)
            {
                AddNeighbourToIgnore(wallPosition + new Vector3(0, 0, grid.cellSize));
            }

            if (ContainsSolidWall(wallPosition - new Vector3(0, 0, grid.cellSize)) == true)
            {
                AddNeighbourToIgnore(wallPosition - new Vector3(0, 0, grid.cellSize));
            }
        }
        else
        {
            if (ContainsSolidWall(wallPosition + new Vector3(grid.cellSize, 0, 0)) == true)
            {
                AddNeighbourToIgnore(wallPosition + new Vector3(grid.cellSize, 0, 0));
            }

            if (ContainsSolidWall(wallPosition - new Vector3(grid.cellSize, 0, 0)) == true)
            {
                AddNeighbourToIgnore(wallPosition - new Vector3(grid.cellSize, 0, 0));
            }
        }
        if (ContainsSolidWall(wallPosition - new Vector3(grid.cellSize / 2, 0, grid.cellSize / 2)) == true)
        {
            AddNeighbourToIgnore(wallPosition - new Vector3(grid.cellSize / 2, 0, grid.cellSize / 2));
        }
        if (ContainsSolidWall(wallPosition - new Vector3(grid.cellSize / 2, 0, -grid.cellSize / 2)) == true)
        {
            AddNeighbourToIgnore(wallPosition - new Vector3(grid.cellSize / 2, 0, -grid.cellSize / 2));
        }
        if (ContainsSolidWall(wallPosition - new Vector3(-grid.cellSize / 2, 0, grid.cellSize / 2)) == true)
        {
            AddNeighbourToIgnore(wallPosition - new Vector3(-grid.cellSize / 2, 0, grid.cellSize / 2));
        }
        if (ContainsSolidWall(wallPosition - new Vector3(-grid.cellSize / 2, 0, -grid.cellSize / 2)) == true)
        {
            AddNeighbourToIgnore(wallPosition - new Vector3(-grid.cellSize / 2, 0, -grid.cellSize / 2));
        }



    }

    /// <summary>
    /// Doors stay keys in walls after replacing a wall, so a solid wall is a wall key without a
    /// door record; windows count as solid here.
    /// </summary>
    public bool ContainsSolidWall(Vector3 position)
    {
        return walls.ContainsKey(position) && !doors.ContainsKey(position);
    }

    public bool ContainsWindow(Vector3 position)
    {
        return windows.ContainsKey(position);
    }

    /// <summary>
    /// Clears the mutual ignore link between two cells; either being null means off the grid and is
    /// skipped.
    /// </summary>
    private void RemoveNeighboursToIgnore(GridCell a, GridCell b)
    {
        if (a == null || b == null)
        {
            return;
        }
        a.neighboursToIgnore.Remove(b);
        b.neighboursToIgnore.Remove(a);
    }

    /// <summary>
    /// Blocks movement across a segment by linking the cell straight across on each side and the
    /// diagonal cells on each side, using the same six-cell layout as RemoveNeighboursToIgnore.
    /// </summary>
    private void AddNeighbourToIgnore(Vector3 wallPosition)
    {
        int layer = PositionToLayer(wallPosition);

        GridCell cell0 = null;
        GridCell cell1 = null;
        GridCell cell2 = null;
        GridCell cell3 = null;
        GridCell cell4 = null;
        GridCell cell5 = null;

        if (IsVertical(wallPosition))
        {
            cell0 = grid.CellFromWorldPoint(wallPosition + new Vector3(grid.cellSize / 2, 0, 0));
            cell1 = grid.CellFromWorldPoint(wallPosition + new Vector3(grid.cellSize / 2, 0, grid.cellSize));
            cell2 = grid.CellFromWorldPoint(wallPosition + new Vector3(grid.cellSize / 2, 0, -grid.cellSize));
            cell3 = grid.CellFromWorldPoint(wallPosition + new Vector3(-grid.cellSize / 2, 0, 0));
            cell4 = grid.CellFromWorldPoint(wallPosition + new Vector3(-grid.cellSize / 2, 0, grid.cellSize));
            cell5 = grid.CellFromWorldPoint(wallPosition + new Vector3(-grid.cellSize / 2, 0, -grid.cellSize));
        }
        else
        {
            cell0 = grid.CellFromWorldPoint(wallPosition + new Vector3(0, 0, grid.cellSize / 2));
            cell1 = grid.CellFromWorldPoint(wallPosition + new Vector3(grid.cellSize, 0, grid.cellSize / 2));
            cell2 = grid.CellFromWorldPoint(wallPosition + new Vector3(-grid.cellSize, 0, grid.cellSize / 2));

            cell3 = grid.CellFromWorldPoint(wallPosition + new Vector3(0, 0, -grid.cellSize / 2));
            cell4 = grid.CellFromWorldPoint(wallPosition + new Vector3(grid.cellSize, 0, -grid.cellSize / 2));
            cell5 = grid.CellFromWorldPoint(wallPosition + new Vector3(-grid.cellSize, 0, -grid.cellSize / 2));
        }

        AddNeighbourToIgnore(cell0, cell3);
        AddNeighbourToIgnore(cell0, cell4);
        AddNeighbourToIgnore(cell0, cell5);

        AddNeighbourToIgnore(cell1, cell3);
        AddNeighbourToIgnore(cell2, cell3);

    }

    /// <summary>
    /// Adds the pair both ways, so pathing from either cell skips the other; null cells off the
    /// grid are ignored.
    /// </summary>
    private void AddNeighbourToIgnore(GridCell a, GridCell b)
    {
        if (a == null || b == null)
        {
            return;
        }
        a.neighboursToIgnore.Add(b);
        b.neighboursToIgnore.Add(a);
    }

    /// <summary>
    /// Closes every door for the grid's inside detection so door gaps do not leak the enclosure,
    /// then turns and paints every wall, then reopens the doors. Its layer argument goes only to
    /// the grid.
    /// </summary>
    void GetInsideBlocks(int layer)
    {
        foreach (KeyValuePair<Vector3, string> pair in doors)
        {
            AddNeighbourToIgnore(pair.Key);
        }

        grid.GetInsideBlocks(layer);

        foreach (KeyValuePair<Vector3, GameObject> pair in walls)
        {
            RotateWall(pair.Value);
        }


        foreach (KeyValuePair<Vector3, string> pair in doors)
        {
            RemoveNeighboursToIgnore(pair.Key);
        }
    }

    /// <summary>
    /// Closes or reopens a door's passage for pathing without changing any objects.
    /// </summary>
    public void SetDoorEnabled(Vector3 position, bool enabled)
    {
        if (enabled)
        {
            RemoveNeighboursToIgnore(position);
        }
        else
        {
            AddNeighbourToIgnore(position);
        }
    }



    /// <summary>
    /// Returns the two end points of a segment; with cellSize 1 a vertical wall at (2, 0, 3.5) has
    /// ends at z 4 and 3, and a horizontal wall at (2.5, 0, 3) has ends at x 3 and 2.
    /// </summary>
    Tuple<Vector3, Vector3> GetWallCorners(Vector3 wallPosition)
    {
        Vector3 corner1 = Vector3.zero;
        Vector3 corner2 = Vector3.zero;
        float halfSize = grid.cellSize / 2;
        if (IsVertical(wallPosition))
        {
            corner1 = new Vector3(wallPosition.x, wallPosition.y, wallPosition.z + halfSize);
            corner2 = new Vector3(wallPosition.x, wallPosition.y, wallPosition.z - halfSize);
        }
        else
        {
            corner1 = new Vector3(wallPosition.x + halfSize, wallPosition.y, wallPosition.z);
            corner2 = new Vector3(wallPosition.x - halfSize, wallPosition.y, wallPosition.z);
        }
        return new Tuple<Vector3, Vector3>(corner1, corner2);
    }

    /// <summary>
    /// Faces a wall away from whichever side cell is inside the building and picks its texture
    /// type: Inside when both sides are inside, Outside when neither is, Mixed otherwise. When both
    /// are inside the second cell's direction wins because it is set last.
    /// </summary>
    void RotateWall(GameObject wall)
    {
        Quaternion rotation = wall.transform.rotation;
        int layer = PositionToLayer(wall.transform.position);


        float halfSize = grid.cellSize / 2;
        Vector3 offset = IsVertical(wall.transform.position) ? Vector3.right : Vector3.forward;
        GridCell cell = grid.CellFromWorldPoint(wall.transform.position + offset * halfSize);
        GridCell cell2 = grid.CellFromWorldPoint(wall.transform.position - offset * halfSize);

        bool cell1inside = false;
        if (cell != null && cell.insideRestaurant)
        {
            wall.transform.rotation = Quaternion.LookRotation(-(cell.worldPosition - wall.transform.position), Vector3.up);
            cell1inside = true;
        }

        bool cell2inside = false;
        if (cell2 != null && cell2.insideRestaurant)
        {
            wall.transform.rotation = Quaternion.LookRotation(-(cell2.worldPosition - wall.transform.position), Vector3.up);
            cell2inside = true;
        }


        WallTextureType type = WallTextureType.Mixed;
        if (cell1inside && cell2inside) type = WallTextureType.Inside;
        if (!cell2inside && !cell1inside) type = WallTextureType.Outside;

        painter.FlipWall(wall.transform.position, wall.transform.rotation);
        painter.UpdateWall(wall, type);
    }

    /// <summary>
    /// Re-evaluates the pillar at both ends of a segment; used after adds and removals so corners
    /// match the current wall set.
    /// </summary>
    public void UpdatePillars(Vector3 wallPosition)
    {
        Tuple<Vector3, Vector3> cornerPositions = GetWallCorners(wallPosition);
        UpdatePillarAtCorner(cornerPositions.Item1);
        UpdatePillarAtCorner(cornerPositions.Item2);
    }

    /// <summary>
    /// Looks at the four segment centres half a cell from the corner, counting placed walls and
    /// pending drag positions, and shows a pillar only when exactly two meet at a right angle. With
    /// cellSize 1, two perpendicular centres are about 0.71 apart, giving 0.5 squared, under 1; two
    /// collinear ones are 1 apart, giving 1, which fails. Three or four segments never get a
    /// pillar.
    /// </summary>
    public void UpdatePillarAtCorner(Vector3 cornerPosition)
    {
        float halfSize = grid.cellSize / 2;
        Vector3[] offsets = new Vector3[4];
        offsets[0] = cornerPosition + halfSize * Vector3.forward;
        offsets[1] = cornerPosition - halfSize * Vector3.forward;
        offsets[2] = cornerPosition + halfSize * Vector3.right;
        offsets[3] = cornerPosition - halfSize * Vector3.right;
        List<Vector3> surroundingPoints = new List<Vector3>();

        for (int i = 0; i < 4; i++)
        {
            if (walls.ContainsKey(offsets[i]) || positions.Contains(offsets[i]))
            {
                surroundingPoints.Add(offsets[i]);
            }
        }

        bool showPillar = false;

        if (surroundingPoints.Count > 1)
        {
            if (surroundingPoints.Count == 2)
            {
                if ((surroundingPoints[0] - surroundingPoints[1]).sqrMagnitude < grid.cellSize * grid.cellSize)
                {
                    showPillar = true;
                }
                else
                {
                    showPillar = false;
                }
            }
        }

        if (showPillar && pilars.ContainsKey(cornerPosition) == false)
        {
            CreatePillar(cornerPosition);
        }

        if (showPillar == false && pilars.ContainsKey(cornerPosition))
        {
            DestroyPillar(cornerPosition);
        }

        // Colouring needs both segments placed; a corner whose second segment is only pending
        // keeps its pillar uncoloured.
        if (showPillar)
        {
            if (walls.ContainsKey(surroundingPoints[0]) == false || walls.ContainsKey(surroundingPoints[1]) == false)
            {
                return;
            }
            // Two walls share a forward side when the points half a unit in front of each
            // coincide.
            bool sharesForward = (walls[surroundingPoints[0]].transform.forward * 0.5f + walls[surroundingPoints[0]].transform.position) == (walls[surroundingPoints[1]].transform.forward * 0.5f + walls[surroundingPoints[1]].transform.position);
            Texture tex1 = walls[surroundingPoints[0]].GetComponent<Renderer>().material.mainTexture;
            Texture tex2 = walls[surroundingPoints[1]].GetComponent<Renderer>().material.mainTexture;

            Transform wallA = walls[surroundingPoints[0]].transform;
            Transform wallB = walls[surroundingPoints[1]].transform;

            // Finds the cell between the two walls and checks whether it lies in front of wall A;
            // the painter uses that side to pick the pillar colour from wall A.
            Vector3 worldPos = grid.CellFromWorldPoint(Vector3.Lerp(wallA.transform.position, wallB.transform.position, 0.5f)).worldPosition;
            worldPos.y = wallA.position.y;
            bool isOnPositiveSideA = wallA.position + wallA.forward * 0.5f == worldPos;

            if ((tex1 == wallPaper && tex2 == wallPaper) || ((tex1 == wallNormal && tex2 == wallNormal) && sharesForward) || ((tex1 == wallPaper && tex2 == wallNormal) && sharesForward) || ((tex1 == wallNormal && tex2 == wallPaper) && sharesForward))
            {
                pilars[cornerPosition].GetComponentInChildren<Renderer>().material.color = painter.GetPillarColor(walls[surroundingPoints[0]], isOnPositiveSideA);
            }
            else
            {
                pilars[cornerPosition].GetComponentInChildren<Renderer>().material.color = painter.GetPillarColor(walls[surroundingPoints[0]], isOnPositiveSideA);
            }
        }
    }

    void CreatePillar(Vector3 position)
    {
        GameObject obj = Instantiate(correctionPillar, position, Quaternion.identity);
        pilars.Add(position, obj);
    }

    private void DestroyPillar(Vector3 pillarPosition)
    {
        Destroy(pilars[pillarPosition].gameObject);
        pilars.Remove(pillarPosition);
    }

    /// <summary>
    /// Converts a height to a floor index, for example y 3 with heightInterval 3 gives layer 1.
    /// </summary>
    int PositionToLayer(Vector3 position)
    {
        return Mathf.RoundToInt(position.y / Grid.Instance.heightInterval);
    }

    #region Saving/Loading

    /// <summary>
    /// Writes walls as a count followed by positions, then doors and windows each as a count
    /// followed by name and position pairs; Load reads fields in exactly this order.
    /// </summary>
    public void Save(GameDataWriter writer)
    {
        writer.Write(walls.Count);
        foreach (KeyValuePair<Vector3, GameObject> pair in walls)
        {
            writer.Write(pair.Key);
        }

        writer.Write(doors.Count);
        foreach (KeyValuePair<Vector3, string> pair in doors)
        {
            writer.Write(pair.Value);
            writer.Write(pair.Key);
        }

        writer.Write(windows.Count);
        foreach (KeyValuePair<Vector3, string> pair in windows)
        {
            writer.Write(pair.Value);
            writer.Write(pair.Key);
        }
    }

    /// <summary>
    /// Rebuilds walls first so doors and windows find a wall to replace, then for each door or
    /// window selects the prefab by name before placing it. Each AddWall reruns inside detection,
    /// so loading costs grow with wall count.
    /// </summary>
    public void Load(GameDataReader reader)
    {
        int count = reader.ReadInt();
        for (int i = 0; i < count; i++)
        {
            AddWall(reader.ReadVector3());
        }

        count = reader.ReadInt();
        for (int i = 0; i < count; i++)
        {
            SetDoorFromString(reader.ReadString());
            AddDoor(reader.ReadVector3());
        }

        count = reader.ReadInt();
        for (int i = 0; i < count; i++)
        {
            SetWindowFromString(reader.ReadString());
            AddWindow(reader.ReadVector3());
        }

    }

    /// <summary>
    /// Selects the door prefab whose name matches; an unknown name leaves the current door prefab
    /// in place, and it remains the active choice after loading.
    /// </summary>
    void SetDoorFromString(string doorName)
    {
        for (int i = 0; i < doorPrefabs.Length; i++)
        {
            if (doorPrefabs[i].name == doorName)
            {
                door = doorPrefabs[i];
            }
        }
    }

    /// <summary>
    /// Window counterpart of SetDoorFromString: an unknown name keeps the current window prefab.
    /// </summary>
    void SetWindowFromString(string windowName)
    {
        for (int i = 0; i < windowPrefabs.Length; i++)
        {
            if (windowPrefabs[i].name == windowName)
            {
                window = windowPrefabs[i];
            }
        }
    }
    #endregion
}
