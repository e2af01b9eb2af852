/*
 * Lets the player place, move, replace and remove objects on the grid. A ghost copy of the
 * selected item follows the mouse and snaps to a rotated footprint of grid cells; a click checks
 * that footprint, charges the cost and registers the object with Grid and ObjectManager.
 * UpdatePlacer is the per-frame entry point and runs removal mode, then moving of already placed
 * objects, then the ghost for new items, in that order. The shared list cells holds the footprint
 * under the cursor and is rewritten by MoveObject each frame, so the later checks and placement
 * calls read the cells computed in that frame. Wall and window decorations are also kept in a
 * dictionary keyed by wall position, so removing a wall removes its decoration.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ObjectPlacer : MonoBehaviour
{
    /// <summary>
    /// Footprint under the cursor, rebuilt by MoveObject every frame. CanPlaceObject,
    /// CanReplaceObject, ReplaceObject and DeselectItem all read it, and most of them use cells[0]
    /// as the anchor cell, so it must be current before they are called.
    /// </summary>
    public List<GridCell> cells = new List<GridCell>();

    /// <summary>
    /// Placed object being dragged in move mode. While it or secondaryMovingObject is set, Move
    /// refuses to start another drag.
    /// </summary>
    GameObject currentlyMovingObject;
    /// <summary>
    /// Object anchored on the first cell of currentlyMovingObject through that cell's
    /// secondaryObjectID; it is dragged along with it.
    /// </summary>
    GameObject secondaryMovingObject;

    public Texture2D openHand;
    public Texture2D closedHand;

    Quaternion startingRotation1;
    Quaternion startingRotation2;

    Vector3 startPosition1;
    Vector3 startPosition2;

    /// <summary>
    /// Footprint size after rotation, as returned by GetCheckSize. A 1x2 item at 0 degrees gives
    /// (2,1).
    /// </summary>
    public Vector2Int checkSize;

    /// <summary>
    /// Ghost instance that follows the mouse while an item is selected; it is destroyed by
    /// DeselectItem.
    /// </summary>
    GameObject currentSelected;

    Grid grid;

    /// <summary>
    /// Snapped world position of the footprint from the last GetOrigin call. It is also passed to
    /// MoneyManager.SpendMoney as the position of the charge, and ReplacementMove overwrites it
    /// with the position of the object being replaced.
    /// </summary>
    Vector3 origin;

    ObjectManager manager;

    /// <summary>
    /// One decoration per wall position. Keys come from GetWallLocation, rounded to tenths so that
    /// a key built later from the same cell and rotation matches exactly.
    /// </summary>
    Dictionary<Vector3, GameObject> decoratedWalls = new Dictionary<Vector3, GameObject>();

    public Item pathItem;

    /// <summary>
    /// PlaceTree picks one entry of this array at random.
    /// </summary>
    public Item[] treeItem;
    public Item flowerItem;
    public Item narsisItem;
    public Item grassPatchItem;

    public Item currentItem { get; private set; }

    public SoundDef placementSound;

    /// <summary>
    /// When true, releasing the left button does not place the selected item.
    /// </summary>
    public bool blockItemPlacement;

    /// <summary>
    /// Cell under the bar counter preview on the previous frame. When the preview leaves that cell,
    /// MoveObject refreshes the counters around it.
    /// </summary>
    public GridCell lastCell;

    /// <summary>
    /// Velocity state that Vector3.SmoothDamp carries from one frame to the next for the dragged
    /// ghost.
    /// </summary>
    Vector3 refObjectMovement;

    GameObject replacementDisabledObject;

    ObjectPlacementUI UI;

    /// <summary>
    /// Object hidden for one frame by ReplacementMove. UpdatePlacer shows it again at the start of
    /// the next frame, so it stays hidden only while the ghost keeps hovering over it.
    /// </summary>
    GameObject disabledObject;

    public GameObject returnPrice;

    WallPlacer wallPlacer;

    /// <summary>
    /// Starts dragging a placed object if ObjectManager knows it, reports it as moveable, and
    /// nothing is being dragged yet. The object is taken off the grid so its own cells don't block
    /// the new spot. Its last position, rotation and cells stay in its ObjectInfo so
    /// CancelObjectMovement can restore them.
    /// </summary>
    public void Move(GameObject obj)
    {
        if (ObjectManager.Instance.Contains(obj) && currentlyMovingObject == null && secondaryMovingObject == null)
        {
            if (ObjectManager.Instance.ObjectIsMoveable(obj.GetInstanceID()))
            {
                ObjectManager.Instance.SetPlacementMode(PlacementMode.ItemMoving);
                currentlyMovingObject = obj;

                var objInfo = ObjectManager.Instance.GetObject(currentlyMovingObject.GetInstanceID());

                if(objInfo != null)
                {
                    RemoveObjectFromGrid(objInfo);

                    // Seat-like types are released from ObjectManager here. AddSeat removes and
                    // re-adds their record once the object is dropped or the move is cancelled.
                    if (objInfo.objectItem.type == itemType.Table ||
                        objInfo.objectItem.type == itemType.Chair ||
                        objInfo.objectItem.type == itemType.BarCounter ||
                        objInfo.objectItem.type == itemType.BarStool ||
                        objInfo.objectItem.type == itemType.Slotmachine ||
                        objInfo.objectItem.type == itemType.Toilet ||
                        objInfo.objectItem.type == itemType.Stair)
                    {
                        ObjectManager.Instance.RequestObjectRemoval(obj.GetInstanceID());
                    }

                    // Frees the wall slot now. PlaceDecoration adds the key again later, and
                    // Dictionary.Add throws if the key is still present.
                    if(objInfo.objectItem.type == itemType.WindowDecoration || objInfo.objectItem.type == itemType.WallDecoration)
                    {
                        RemoveDecoration(objInfo.cells[0], objInfo.rotation);
                    }
                }

                // Looks up whatever is anchored through secondaryObjectID on the cell under obj,
                // so that an item standing on the moved object moves with it.
                var secondaryObj = ObjectManager.Instance.GetObject(Grid.Instance.CellFromWorldPoint(obj.transform.position).secondaryObjectID);

                if (secondaryObj != null)
                {
                    RemoveObjectFromGrid(secondaryObj);
                    secondaryMovingObject = secondaryObj.obj;
                }

                if(secondaryMovingObject != null)
                {
                    // If obj is itself the anchored object, the lookup returns obj. If the
                    // anchored object stands on another cell, it isn't carried either. In both
                    // cases the second drag is dropped.
                    if(secondaryMovingObject == currentlyMovingObject || Grid.Instance.CellFromWorldPoint(secondaryMovingObject.transform.position) != Grid.Instance.CellFromWorldPoint(currentlyMovingObject.transform.position))
                    {
                        secondaryMovingObject = null;
                    }
                }
                    
            }
        }
    }

    /// <summary>
    /// Input handling for drag mode. Because &amp;&amp; binds tighter than ||, Escape or a left
    /// click over UI always cancels, but releasing the right button cancels only when the camera
    /// wasn't rotated. While the camera rotates, dragged objects stay where they are.
    /// </summary>
    void UpdateEditor()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || (EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButton(0)) || Input.GetMouseButtonUp(1) && !CameraControlls.Instance.rotated)
        {
            CancelObjectMovement(ref currentlyMovingObject);
            CancelObjectMovement(ref secondaryMovingObject);
        }

        if (CameraControlls.Instance.rotating)
            return;

        MoveObject(ref currentlyMovingObject);
        MoveObject(ref secondaryMovingObject);
    }

    /// <summary>
    /// Drags one object for a frame and, on a left click, tries to drop it at the mouse. On success
    /// it writes the new transform, cells and grid position into the object's ObjectInfo, clears
    /// the ref field, and returns true. On failure the object keeps following the mouse.
    /// </summary>
    bool MoveObject(ref GameObject obj)
    {
        var placed = false;

        if (obj == null)
            return false;

        var objInfo = ObjectManager.Instance.GetObject(obj.GetInstanceID());

        if (objInfo == null)
            return false;

        // Refreshes lastCell to the counter's current cell before MoveObject runs. The neighbours
        // of the spot it was lifted from are then refreshed when it moves away.
        if (objInfo.objectItem.type == itemType.BarCounter)
        {
            lastCell = Grid.Instance.CellFromWorldPoint(obj.transform.position);
        }

        MoveObject(obj, objInfo.objectItem, false);

        if (Input.GetMouseButtonDown(0))
        {
            // Items that need a host cell leave ObjectManager during the check, so a cell whose
            // secondaryObjectID still holds this object's ID finds nothing in the lookup in
            // CanPlaceObject. The record is added back afterwards whether or not the drop
            // succeeded.
            if (objInfo.objectItem.requiredCellType != itemType.None)
            {
                ObjectManager.Instance.RemoveObject(objInfo.obj.GetInstanceID());
            }

            // In ItemMoving mode, CanPlaceObject skips charging, so moving an object is free.
            if (CanPlaceObject(objInfo.objectItem))
            {
                manager.MoveObjectToLayer(obj);

                // Snaps the object to the final position without smoothing before AddObjectToGrid
                // reads its position to pick the layer.
                MoveObject(obj, objInfo.objectItem, true);

                AddObjectToGrid(objInfo.objectItem, Grid.Instance.MouseGridPosition, obj);
                objInfo.position = obj.transform.position;
                objInfo.rotation = obj.transform.rotation;
                objInfo.cells = cells.ToArray();
                objInfo.gridPos = Grid.Instance.MouseGridPosition;

                AddSeat(objInfo, obj);

                obj = null;

                if (secondaryMovingObject == null || secondaryMovingObject == obj)
                {
                    ObjectManager.Instance.SetPlacementMode(PlacementMode.None);
                }

                if (objInfo.objectItem.type == itemType.WindowDecoration || objInfo.objectItem.type == itemType.WallDecoration)
                {
                    PlaceDecoration(cells[0], objInfo.rotation, objInfo.obj);
                }

                placed = true;
            }

            if (objInfo.objectItem.requiredCellType != itemType.None)
            {
                ObjectManager.Instance.AddObject(objInfo.obj.GetInstanceID(), objInfo);
            }
        }

        return placed;
    }

    /// <summary>
    /// Puts a dragged object back exactly as its ObjectInfo recorded it: transform, grid cells,
    /// seat record, wall slot and layer. The ref field is then cleared so UpdateEditor stops moving
    /// it.
    /// </summary>
    void CancelObjectMovement(ref GameObject obj)
    {
        if (obj == null)
            return;

        var objInfo = ObjectManager.Instance.GetObject(obj.GetInstanceID());

        if (objInfo == null)
            return;

        if (objInfo.objectItem.requiredCellType != itemType.None)
        {
            ObjectManager.Instance.RemoveObject(objInfo.obj.GetInstanceID());
        }
        obj.transform.position = objInfo.position;
        obj.transform.rotation = objInfo.rotation;

        AddObjectToGrid(objInfo.objectItem, objInfo.gridPos, obj);

        AddSeat(objInfo, obj);

        if (objInfo.objectItem.type == itemType.WindowDecoration || objInfo.objectItem.type == itemType.WallDecoration)
        {
            PlaceDecoration(objInfo.cells[0], objInfo.rotation, obj);
        }

        if (objInfo.objectItem.requiredCellType != itemType.None)
        {
            ObjectManager.Instance.AddObject(objInfo.obj.GetInstanceID(), objInfo);
        }

        ObjectManager.Instance.MoveObjectToLayer(obj);

        obj = null;
    }

    /// <summary>
    /// Re-registers seat-like objects with ObjectManager by removing and adding their record. A bar
    /// counter also marks its first cell as a counter, rebuilds its own mesh and then rebuilds the
    /// counters around it.
    /// </summary>
    void AddSeat(ObjectInfo objInfo, GameObject obj)
    {
        if (objInfo.objectItem.type == itemType.Table ||
            objInfo.objectItem.type == itemType.Chair ||
            objInfo.objectItem.type == itemType.BarCounter ||
            objInfo.objectItem.type == itemType.BarStool ||
            objInfo.objectItem.type == itemType.Slotmachine ||
            objInfo.objectItem.type == itemType.Toilet ||
            objInfo.objectItem.type == itemType.Stair)
        {
            ObjectManager.Instance.RemoveObject(obj.GetInstanceID());
            ObjectManager.Instance.AddObject(obj.GetInstanceID(), objInfo);
            if (objInfo.objectItem.type == itemType.BarCounter)
            {
                objInfo.cells[0].type = itemType.BarCounter;
                obj.GetComponent<BarCounter>().UpdateMeshAndRotation();
                UpdateBarCells(objInfo.cells[0], true);
            }
        }
    }

    public bool IsMoving()
    {
        return currentlyMovingObject != null || secondaryMovingObject != null;
    }

    /// <summary>
    /// Per-frame driver. The order matters: remover, then drag mode, then re-showing the object
    /// hidden last frame, then the ghost. With no ghost, it returns early unless the mode is Edit.
    /// On left release in Item mode it places the item, or swaps the object under the cursor if the
    /// cell allows that. Escape, or any mode other than Item or ItemMoving, drops the selection.
    /// </summary>
    public void UpdatePlacer()
    {
        UpdateRemover();
        UpdateEditor();

        if(disabledObject != null)
        {
            disabledObject.SetActive(true);
            disabledObject = null;
        }

        if (replacementDisabledObject != null)
        {
            replacementDisabledObject.GetComponent<MeshRenderer>().enabled = true;
            replacementDisabledObject = null;
        }

        if (currentSelected == null && ObjectManager.placementMode != PlacementMode.Edit)
            return;

        if(currentSelected != null && !CameraControlls.Instance.rotating)
        {
            MoveObject(currentSelected, currentItem, false);
        }

        if (Input.GetMouseButtonUp(0) && ObjectManager.placementMode == PlacementMode.Item && !blockItemPlacement)
        {
            if (CanPlaceObject(currentItem))
            {
                Audio.Instance.Play(placementSound);
                // CanPlaceObject has already charged the cost at this point, so PlaceItem is only
                // called after a successful check.
                PlaceItem(currentItem, grid.MouseGridPosition, currentSelected.transform.rotation, grid.currentLayer);
            }
            else if (CanReplaceObject(currentItem))
            {
                ReplaceObject(currentItem);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) || ObjectManager.placementMode != PlacementMode.Item && ObjectManager.placementMode != PlacementMode.ItemMoving)
        {
            DeselectItem();
        }

    }

    /// <summary>
    /// Rebuilds the bar counters next to cell. With originIsBar, an empty cell is marked as a
    /// counter for the length of this call, so neighbours refreshed now treat it as one; its type
    /// is then put back to None. With originIsBar false, the neighbours are refreshed against the
    /// cell's real type.
    /// </summary>
    public void UpdateBarCells(GridCell cell, bool originIsBar)
    {
        var changed = false;
        if (cell.type == itemType.None && originIsBar)
        {
            cell.type = itemType.BarCounter;
            changed = true;
        }

        var cells = Grid.Instance.GetNeighbours(cell);

        for (var i = 0; i < cells.Count; i++)
        {
            if (cells[i].occupied && cells[i].type == itemType.BarCounter)
            {
                manager.GetObject(cells[i].objectID).obj.GetComponent<BarCounter>().UpdateMeshAndRotation();
            }
        }

        if (changed)
        {
            cell.type = itemType.None;
        }
    }

    /// <summary>
    /// Creates the ghost from ghostPrefab, or from prefab when ghostPrefab is null, at the cell
    /// under the mouse. Every script on it is disabled except Clothing and BarCounter, so the
    /// preview only shows the model. BarCounter is kept because MoveObject calls its
    /// UpdateMeshAndRotation each frame.
    /// </summary>
    public void SelectItem(Item item)
    {
        DeselectItem();
        if(ObjectManager.placementMode != PlacementMode.ItemMoving)
            ObjectManager.Instance.SetPlacementMode(PlacementMode.Item);
        currentSelected = Instantiate(item.ghostPrefab != null ? item.ghostPrefab : item.prefab, grid.GetCell(grid.MouseGridPosition).worldPosition, Quaternion.identity);

        currentItem = item;

        currentSelected.transform.localScale *= grid.toGridSizeMult;
        checkSize = GetCheckSize(item.gridSize, currentSelected.transform.rotation);
        // Snaps the start rotation to a quarter turn from the camera yaw. A yaw of 200 degrees
        // gives RoundToInt(2.22) = 2, then (2 - 1) * 90 = 90 degrees. A yaw of 100 degrees gives
        // 0.
        var angle = (Mathf.RoundToInt(Quaternion.LookRotation(Camera.main.transform.forward).eulerAngles.y/90) - 1)* 90;
        currentSelected.transform.eulerAngles = new Vector3(0, angle, 0);

        var monos = currentSelected.GetComponentsInChildren<MonoBehaviour>();
        for (int i = 0; i < monos.Length; i++)
        {
            if (monos[i].GetType()!= typeof(Clothing) && (monos[i].GetType() != typeof(BarCounter)))
                monos[i].enabled = false;
        }
    }

    /// <summary>
    /// Uses an existing scene object as the ghost in place of a new instance. Its Item comes from
    /// ObjectManager, so obj must already be registered there.
    /// </summary>
    public void SelectObject(GameObject obj)
    {
        currentSelected = obj;
        currentItem = manager.GetObject(obj.GetInstanceID()).objectItem;

        checkSize = GetCheckSize(currentItem.gridSize, currentSelected.transform.rotation);
        var angle = (Mathf.RoundToInt(Quaternion.LookRotation(Camera.main.transform.forward).eulerAngles.y / 90) - 1) * 90;
        currentSelected.transform.eulerAngles = new Vector3(0, angle, 0);
    }

    public void DeselectItem()
    {
        if(currentItem == null)
            return;

        // Undoes the bar counter preview: the counters around the last footprint are rebuilt
        // without the ghost counted.
        if(currentItem.type == itemType.BarCounter)
        {
            UpdateBarCells(cells[0], false);
        }

        currentItem = null;
        Destroy(currentSelected);
        currentSelected = null;
    }

    /// <summary>
    /// Creates and registers an item with its footprint anchored at gridPosition on the given
    /// layer. The object is placed at the snapped origin, scaled to grid size, marked on the grid
    /// and recorded in ObjectManager with its cells. The selection is dropped unless the item has
    /// dontDeselect, which is ignored while moving. Returns the new object so callers can adjust
    /// it.
    /// </summary>
    public GameObject PlaceItem(Item item, Vector2Int gridPosition, Quaternion rotation, int layer)
    {
        checkSize = GetCheckSize(item.gridSize, rotation);
        // The origin is offset from the anchor cell toward the footprint's centre. A 2x1 footprint
        // at 0 degrees sits half a cell along +x.
        var origin = GetOrigin(grid.GetCell(gridPosition, layer), checkSize, rotation);

        var obj = Instantiate(item.prefab, origin, rotation);

        if(item.type == itemType.BarCounter)
        {
            obj.GetComponent<BarCounter>().UpdateMeshAndRotation();
            UpdateBarCells(grid.GetCell(gridPosition, layer), true);
        }

        obj.transform.localScale *= grid.toGridSizeMult;

        var gridCells = GetCells(grid.GetCell(gridPosition, layer), checkSize, RotationToDirection(checkSize, rotation));

        // Must come after Instantiate, because AddObjectToGrid takes the layer from the object's
        // current position.
        AddObjectToGrid(item, gridPosition, obj);

        manager.AddObject(obj.GetInstanceID(), new ObjectInfo(item, gridCells.ToArray(), obj, gridPosition));

        if (!item.dontDeselect || ObjectManager.placementMode == PlacementMode.ItemMoving)
        {
            DeselectItem();
            if(ObjectManager.placementMode != PlacementMode.ItemMoving)
                ObjectManager.Instance.SetPlacementMode(PlacementMode.None);
        }

        if(item.type == itemType.WallDecoration || item.type == itemType.WindowDecoration)
        {
            PlaceDecoration(grid.GetCell(gridPosition, layer), rotation, obj);
        }

        return obj;
    }

    /// <summary>
    /// Caches the sibling components this placer depends on. It subscribes to removeWall so that a
    /// decoration is taken down when its wall is removed.
    /// </summary>
    void Awake()
    {
        grid = GetComponent<Grid>();
        wallPlacer = GetComponent<WallPlacer>();
        manager = ObjectManager.Instance;
        UI = GetComponent<ObjectPlacementUI>();

        wallPlacer.removeWall += WallRemoved;
    }

    void Start()
    {
        _ = manager.Loaded;
    }

    /// <summary>
    /// Checks the current footprint and, in Item mode, also charges the cost: whenever SpendMoney
    /// is reached and succeeds, true means the money is already spent. Outside items need every
    /// cell outside, free and owned, on layer 0. Paths need a free, owned, outside first cell.
    /// Decorations need a matching wall. Other items need every cell inside, no overlap for their
    /// required cell type, a footprint that isn't clipped by the grid edge, and a free host slot.
    /// </summary>
    bool CanPlaceObject(Item item)
    {
        if (EventSystem.current.IsPointerOverGameObject())
            return false;

        // Outside items are checked separately and return from here. The inside checks below never
        // apply to them.
        if (item.outsideItem)
        {
            for (int i = 0; i < cells.Count; i++)
            {
                if (cells[i].insideRestaurant || cells[i].occupied || !cells[i].landOwned)
                {
                    PlacementHints.Instance.SetText("不能放在那里");
                    return false;
                }
            }

            if (grid.currentLayer > 0)
            {
                PlacementHints.Instance.SetText("必须放在底层");
                return false;
            }

            return ObjectManager.placementMode == PlacementMode.ItemMoving || MoneyManager.Instance.SpendMoney(origin, item.cost);
        }

        if (item.type == itemType.Stair)
        {
            if (!grid.CanPlaceStairs(cells.ToArray()))
            {
                return false;
            }
        }

        // A path on an occupied cell skips this branch and goes through the general checks below.
        if (item.type == itemType.Path && !cells[0].occupied)
        {
            if (!cells[0].insideRestaurant && cells[0].landOwned && MoneyManager.Instance.SpendMoney(origin, item.cost))
            {
                cells[0].movementCost = 0;
                return true;
            }
            else
            {
                if (cells[0].insideRestaurant)
                {
                    PlacementHints.Instance.SetText("必须放在室外");
                }
                return false;
            }
        }

        if (item.type == itemType.WallDecoration || item.type == itemType.WindowDecoration)
        {
            return CanPlaceWallDecoration(item, cells[0]) && (ObjectManager.placementMode == PlacementMode.ItemMoving || MoneyManager.Instance.SpendMoney(origin, item.cost));
        }

        // The loop only sets the hint. Placing outside is rejected later by the isInside test.
        var isInside = true;

        for (int i = 0; i < cells.Count; i++)
        {
            if (!cells[i].insideRestaurant)
            {
                isInside = false;
                break;
            }
        }

        if (!isInside && item.type != itemType.Path)
        {
            PlacementHints.Instance.SetText("必须放在室内");
        }

        // A zero-sized footprint fails every check and returns false.
        if(checkSize.x > 0 || checkSize.y > 0)
        {
            if (grid.Overlap(cells, item.requiredCellType) && !CanReplaceObject(item))
            {
                PlacementHints.Instance.SetText("必须放在" + item.requiredCellType);
            }

            // Cabinet items are refused unless the anchor cell is a cabinet cell.
            if(item.requiredCellType == itemType.Cabinet && cells[0].type != itemType.Cabinet)
            {
                return false;
            }
            
            // The count test rejects footprints clipped at the grid edge. GetCells drops
            // out-of-range cells, so a 2x2 item at the last column yields only 2 cells instead of
            // 4.
            if ((!grid.Overlap(cells, item.requiredCellType) && cells.Count == checkSize.x * checkSize.y && item != null) && isInside)
            {
                // For items that need a host cell, the anchor cell may already hold an anchored
                // item. The spot is free if the recorded secondary object is gone, or if its own
                // first cell is a different cell.
                if(item.requiredCellType == itemType.None || manager.GetObject(cells[0].secondaryObjectID) == null || manager.GetObject(cells[0].secondaryObjectID).cells[0] != cells[0])
                {
                    if (ObjectManager.placementMode == PlacementMode.ItemMoving || MoneyManager.Instance.SpendMoney(origin, item.cost))
                    {
                        return true;
                    }
                }   
            }
        }
        return false;
    }

    /// <summary>
    /// A chair can replace a chair and a table a table, but not an object with the same item name.
    /// Only the anchor cell cells[0] is examined.
    /// </summary>
    bool CanReplaceObject(Item item)
    {
        if (item == null)
            return false;

        if (manager.GetObject(cells[0].objectID) != null && item.name == manager.GetObject(cells[0].objectID).objectItem.name)
            return false;

        return (item.type == itemType.Chair && cells[0].type == itemType.Chair) || (item.type == itemType.Table && cells[0].type == itemType.Table);
    }

    /// <summary>
    /// Swaps the chair or table under the cursor for the selected item and settles the price: 90%
    /// of the old cost is credited against the new cost. Old cost 100 and new cost 120 give 90 -
    /// 120 = -30, so 30 is spent. The swap is refused if the balance would drop below zero.
    /// </summary>
    void ReplaceObject(Item item)
    {
        if ((item.type == itemType.Chair && cells[0].type == itemType.Chair) || (item.type == itemType.Table && cells[0].type == itemType.Table))
        {
            var difference = (int)(manager.GetObject(cells[0].objectID).objectItem.cost * 0.9f) - item.cost;

            if (MoneyManager.Instance.money + difference < 0)
            {
                PlacementHints.Instance.SetText("You can't afford that");
                return;
            }

            var replacedObject = manager.GetObject(cells[0].objectID).obj;

            RemoveReplaceableItem(replacedObject);

            // The new object is built on the old object's layer, with the old object's transform
            // copied over afterwards. moneyOrigin keeps PlaceItem's snapped position for the money
            // popup.
            var newObj = PlaceItem(item, new Vector2Int((int)cells[0].gridPosition.x, (int)cells[0].gridPosition.y), Quaternion.identity, grid.PositionToLayer(replacedObject.transform.position));

            Vector3 moneyOrigin = newObj.transform.position;

            newObj.transform.rotation = replacedObject.transform.rotation;
            newObj.transform.position = replacedObject.transform.position;

            if(item.type == itemType.Table && cells[0].type == itemType.Table)
            {
                manager.RemoveTable(replacedObject.GetInstanceID());
            }

            if(difference < 0)
            {
                MoneyManager.Instance.SpendMoney(moneyOrigin + Vector3.up, -difference);
            }
            else
            {
                MoneyManager.Instance.ReceiveMoney(moneyOrigin + Vector3.up, difference);
            }
        }
    }

    /// <summary>
    /// Hides the object under the cursor while a replacement ghost hovers over it. Setting origin
    /// to its position makes MoveObject put the ghost exactly where the old object stands.
    /// </summary>
    void ReplacementMove()
    {
        var obj = manager.GetObject(cells[0].objectID).obj;
        obj.SetActive(false);
        disabledObject = obj;

        origin = obj.transform.position;
    }

    /// <summary>
    /// Turns a chair to face the first occupied table cell next to the mouse cell, on the chair's
    /// own layer. With no table nearby, the rotation is left unchanged.
    /// </summary>
    void RotateChair(GameObject chair)
    {
        var currentLayer = grid.PositionToLayer(chair.transform.position);

        var neighbours = grid.GetNeighbours(grid.GetCell(grid.MouseGridPosition, currentLayer));
        GridCell cell = null;
        for (int i = 0; i < neighbours.Count; i++)
        {
            if (neighbours[i].occupied && neighbours[i].type == itemType.Table)
            {
                cell = neighbours[i];
                break;
            }
        }
        if (cell != null)
        {
            chair.transform.rotation = Quaternion.LookRotation(cell.worldPosition - grid.GetCell(grid.MouseGridPosition, currentLayer).worldPosition);
        }
    }

    /// <summary>
    /// Makes obj follow the mouse for one frame. It recomputes the rotated footprint, the snapped
    /// origin and the shared cells list, then moves obj there, either at once or smoothed with
    /// unscaled time so it still moves when the time scale is zero. It then applies type-specific
    /// rules, the rotate key and the layer height, and draws the footprint.
    /// </summary>
    void MoveObject(GameObject obj, Item item, bool instant = true)
    {
        checkSize = GetCheckSize(item.gridSize, obj.transform.rotation);

        origin = GetOrigin(grid.GetCell(grid.MouseGridPosition, grid.currentLayer), item.gridSize, obj.transform.rotation);

        cells = GetCells(grid.GetCell(grid.MouseGridPosition, grid.currentLayer), GetCheckSize(item.gridSize, obj.transform.rotation), RotationToDirection(GetCheckSize(item.gridSize, obj.transform.rotation), obj.transform.rotation));

        if(CanReplaceObject(currentItem))
        {
            ReplacementMove();
        }

        // Smoothing takes about 0.03 seconds. The final drop passes instant = true, so the object
        // sits exactly on the origin before it is added to the grid.
        if (instant)
            obj.transform.position = origin;
        else
            obj.transform.position = Vector3.SmoothDamp(obj.transform.position, origin, ref refObjectMovement, 0.03f, float.MaxValue, Time.unscaledDeltaTime);

        if (item.type == itemType.Chair)
        {
            RotateChair(obj);
        }

        if(item.type == itemType.BarCounter)
        {
            obj.GetComponent<BarCounter>().UpdateMeshAndRotation();
            if(lastCell != null && cells[0] != lastCell)
            {
                UpdateBarCells(lastCell, false);
            }
            // The bar preview is always marked on layer 0, whatever layer is current.
            UpdateBarCells(grid.GetCell(grid.MouseGridPosition, 0), true);
            lastCell = cells[0];
        }

        if(item.type == itemType.WallDecoration || item.type == itemType.WindowDecoration)
        {
            MoveWallDecoration(obj, item, grid.currentLayer, instant);
        }

        if (Input.GetKeyDown(InputManager.Instance.keys[Keys.RotateItem]))
        {
            // One press adds a quarter turn. The footprint and origin follow from this rotation on
            // the next call.
            obj.transform.eulerAngles += Vector3.up * 90;
        }

        obj.transform.position = new Vector3(obj.transform.position.x, grid.currentHeight, obj.transform.position.z);

        manager.MoveObjectToLayer(obj);

        UI.DrawFootsteps(new ObjectInfo(item, cells.ToArray(), obj, Vector2Int.zero));
    }

    /// <summary>
    /// Marks a placed object in the grid. Most items occupy their whole footprint under their
    /// instance ID. A path turns its anchor cell into a walkable, zero-cost, occupied path cell. A
    /// rat trap only retypes the cell. An item needing a host cell only writes its ID as
    /// secondaryObjectID on the anchor cell. Decorations leave the cells untouched. Grid.AddItem is
    /// called for all of them.
    /// </summary>
    void AddObjectToGrid(Item item, Vector2Int gridPosition, GameObject obj)
    {
        var layer = grid.PositionToLayer(obj.transform.position);
        var cells = GetCells(grid.GetCell(gridPosition, layer), GetCheckSize(item.gridSize, obj.transform.rotation), RotationToDirection(checkSize, obj.transform.rotation));

        if (item.type != itemType.Waiter
            && item.type != itemType.Path
            && item.type != itemType.Chef
            && item.requiredCellType == itemType.None && item.type != itemType.RatTrap && item.type != itemType.IgnoreOccupied
            && item.type != itemType.WindowDecoration && item.type != itemType.WallDecoration)
        {
            grid.SetOccupied(cells, item.type, obj.GetInstanceID());
        }

        if (item.type == itemType.Path)
        {
            cells[0].objectID = obj.GetInstanceID();
            cells[0].type = itemType.Path;
            cells[0].movementCost = 0;
            cells[0].occupied = true;
            cells[0].walkable = true;
        }

        if(item.type == itemType.RatTrap)
        {
            cells[0].type = itemType.RatTrap;
        }

        if (item.requiredCellType != itemType.None)
        {
            cells[0].secondaryObjectID = obj.GetInstanceID();
        }

        Grid.Instance.AddItem(item, obj.transform.position);
    }

    /// <summary>
    /// Orders the footprint by rotation, ignoring which side was given first. At 0 or 180 degrees
    /// the longer side runs along x; at any other angle it runs along z. A (1,3) item returns (3,1)
    /// at 0 degrees and (1,3) at 90. Square sizes are returned as given.
    /// </summary>
    public Vector2Int GetCheckSize(Vector2Int size, Quaternion rotation)
    {
        if(size.x == size.y)
        {
            return size;
        }

        var rot = Mathf.RoundToInt(rotation.eulerAngles.y);

        var maxV = Mathf.Max(size.x, size.y);
        var minV = Mathf.Min(size.x, size.y);

        if (rot == 0 || rot == 180 || rot == -90)
        {
            return new Vector2Int(maxV, minV);
        }
        return new Vector2Int(minV, maxV);
    }

    /// <summary>
    /// Returns the world centre of the footprint anchored at mousePosition. The anchor cell's
    /// centre is shifted by half the extent beyond one cell in the direction the footprint grows,
    /// then clamped so the whole footprint stays within -14.5..14.5. Example: checkSize (2,1) with
    /// direction (1,1) gives modX 0.5 and modZ 0, so x = cell.x + 0.5, clamped to at most 14.0.
    /// </summary>
    Vector3 GetOrigin(GridCell mousePosition, Vector2Int size, Quaternion rotation)
    {
        var checkSize = GetCheckSize(size, rotation);

        float modX = checkSize.x / 2f - .5f;
        float modZ = checkSize.y / 2f - .5f;

        var direction = RotationToDirection(checkSize, rotation);

        float xBorder1 = Mathf.Min(0, (modX * direction.x));
        float xBorder2 = Mathf.Max(0, (modX * direction.x));

        float zBorder1 = Mathf.Min(0, (modZ * direction.y));
        float zBorder2 = Mathf.Max(0, (modZ * direction.y));

        var gridP = mousePosition.worldPosition;

        return new Vector3(Mathf.Clamp(gridP.x + modX * direction.x, -14.5f - xBorder1, 14.5f - xBorder2),
                                    mousePosition.worldPosition.y,
                                    Mathf.Clamp(gridP.z + modZ * direction.y, -14.5f -zBorder1, 14.5f - zBorder2));
    }

    /// <summary>
    /// Lists the cells of a size.x by size.y block that starts at startCell and grows by direction
    /// on each axis, on startCell's layer. Start (5,5), size (2,1), direction (1,-1) gives (5,5)
    /// and (6,5). Coordinates outside 0..29 are skipped, so the list can be shorter than size.x *
    /// size.y. A null start gives an empty list.
    /// </summary>
    public List<GridCell> GetCells(GridCell startCell, Vector2Int size, Vector2Int direction)
    {
        var gridCells = new List<GridCell>();

        if (startCell == null)
            return gridCells;

        for (int i = 0; i < size.x; i++)
        {
            for (int j = 0; j < size.y; j++)
            {
                var x = (int)startCell.gridPosition.x + i * direction.x;
                var z = (int)startCell.gridPosition.y + j * direction.y;
                if (x >= 0 && z >= 0 && x < 30 && z < 30)
                {
                    gridCells.Add(grid.GetCell(x, z , grid.PositionToLayer(startCell.worldPosition)));
                }
            }
        }

        return gridCells;
    }

    /// <summary>
    /// Maps the rotation to the signs in which a footprint grows from its anchor cell: 0 degrees
    /// grows toward +x and +z, 90 toward +x and -z, 180 toward -x and -z, and 270 toward -x and +z.
    /// Square footprints always grow toward +x and +z, and any other angle falls back to that.
    /// </summary>
    public Vector2Int RotationToDirection(Vector2Int checkSize, Quaternion rotation)
    {
        var rot = Mathf.RoundToInt(rotation.eulerAngles.y);

        if(checkSize.x == checkSize.y)
        {
            rot = 0;
        }
        switch (rot)
        {
            case 0:
                return new Vector2Int(1, 1);
            case 90:
                return new Vector2Int(1, -1);
            case 180:
                return new Vector2Int(-1, -1);
            case 270:
                return new Vector2Int(-1, 1);
            case -90:
                return new Vector2Int(-1, -1);
        }
        return new Vector2Int(1, 1);
    }

    /// <summary>
    /// The scenery helpers put items only on cells that are neither inside nor owned. They place on
    /// layer 0 with identity rotation through PlaceItem, so the usual grid and manager registration
    /// applies.
    /// </summary>
    public void PlaceTree(Vector2Int gridPosition)
    {

        if (grid.GetCell(gridPosition).insideRestaurant || grid.GetCell(gridPosition).landOwned)
        {
            return;
        }

        PlaceItem(treeItem[Random.Range(0, treeItem.Length)], gridPosition, Quaternion.identity, 0);
    }
    public void PlaceFlower(Vector2Int gridPosition)
    {
        if (grid.GetCell(gridPosition).insideRestaurant || grid.GetCell(gridPosition).landOwned)
        {
            return;
        }

        PlaceItem(flowerItem, gridPosition, Quaternion.identity, 0);
    }

    public void PlaceNarsis(Vector2Int gridPosition)
    {
        if (grid.GetCell(gridPosition).insideRestaurant || grid.GetCell(gridPosition).landOwned)
        {
            return;
        }

        // Narcissus and grass patches get a random yaw after placement. The footprint was computed
        // for identity rotation, so only the model turns.
        PlaceItem(narsisItem, gridPosition, Quaternion.identity, 0).transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
    }

    public void GrassPatch(Vector2Int gridPosition)
    {
        if (grid.GetCell(gridPosition).insideRestaurant || grid.GetCell(gridPosition).landOwned || grid.GetCell(gridPosition).occupied)
        {
            return;
        }

        PlaceItem(grassPatchItem, gridPosition, Quaternion.identity, 0).transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
    }

    /// <summary>
    /// Edit mode: the object under the mouse is tinted red, and a label above it shows 80% of its
    /// cost. A left click that isn't over UI removes it, and holding the right button leaves Edit
    /// mode. The label is hidden at the start of every frame and shown only while hovering.
    /// </summary>
    void UpdateRemover()
    {
        returnPrice.SetActive(false);
        if (ObjectManager.placementMode == PlacementMode.Edit)
        {
            if (ObjectManager.Instance.Contains(MouseInput.GetObject()))
            {
                OutlineManager.instance.AddColorObject(MouseInput.GetObject(), Color.red * 0.5f);
                returnPrice.SetActive(true);
                returnPrice.transform.position = MouseInput.GetObject().transform.position;
                returnPrice.GetComponentInChildren<Text>().text = " + " + (ObjectManager.Instance.GetObject(MouseInput.GetObject().GetInstanceID()).objectItem.cost * 0.8f);
                if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
                {
                    RemoveItem(MouseInput.GetObject());
                }
            }

            if (Input.GetMouseButton(1))
            {
                ObjectManager.Instance.SetPlacementMode(PlacementMode.None);
            }
        }
    }

    /// <summary>
    /// Deletes a placed object, refunding 80% of its cost unless returnMoney is false. Nothing
    /// happens if ObjectManager refuses the removal, or if the cell is neither owned nor inside
    /// while needToOwnLand is set. Unity destroys the object at the end of the frame, so its
    /// transform stays readable after Destroy below.
    /// </summary>
    public void RemoveItem(GameObject obj, bool returnMoney = true, bool needToOwnLand = true)
    {
        if(obj == null)
        {
            return;
        }

        if (!manager.RequestObjectRemoval(obj.GetInstanceID()))
        {
            PlacementHints.Instance.SetText("Item is in use");
            return;
        }

        if(needToOwnLand && !grid.CellFromWorldPoint(obj.transform.position).landOwned && !grid.CellFromWorldPoint(obj.transform.position).insideRestaurant)
        {
            PlacementHints.Instance.SetText("尚未拥有");
            return;
        }

        returnPrice.transform.position = obj.transform.position;
            
        var info = manager.GetObject(obj.GetInstanceID());
        Grid.Instance.RemoveItem(info.objectItem, info.obj.transform.position);

        // Closes the open context menu only when it shows this object's data.
        if(obj.GetComponent<IContextMenuObject>() != null && ContextMenuManager.Instance.currentlyOpen != null && obj.GetComponent<IContextMenuObject>().GetContextMenuData() == ContextMenuManager.Instance.currentlyOpen.menuData)
        {
            ContextMenuManager.Instance.CloseCurrentContextMenu();
        }

        Destroy(info.obj);

        if (returnMoney)
        {
            // The refund is truncated to an int: cost 13 gives (int)10.4 = 10.
            MoneyManager.Instance.ReceiveMoney(returnPrice.transform.GetChild(0).transform.position, (int)(info.objectItem.cost * 0.8f));
        }

        if(info.objectItem.requiredCellType == itemType.None && info.objectItem.type != itemType.WindowDecoration && info.objectItem.type != itemType.WallDecoration)
        {
            grid.SetClear(info.cells);
        }

        manager.RemoveObject(obj.GetInstanceID());

        // An item anchored on this object's first cell is removed too, through a recursive call
        // that also refunds it.
        var endObj = manager.GetObject(Grid.Instance.CellFromWorldPoint(obj.transform.position).secondaryObjectID);

        if(endObj != null && endObj.cells[0] == info.cells[0])
        {
            RemoveItem(endObj.obj);
        }

        if (info.objectItem.type == itemType.WallDecoration || info.objectItem.type == itemType.WindowDecoration)
        {
            RemoveDecoration(info.cells[0], info.obj.transform.rotation);
        }
    }

    /// <summary>
    /// Removes the object being swapped out by ReplaceObject. It skips the in-use and land checks
    /// and the refund, because ReplaceObject settles the price itself.
    /// </summary>
    void RemoveReplaceableItem(GameObject obj)
    {
        returnPrice.transform.position = obj.transform.position;

        var info = manager.GetObject(obj.GetInstanceID());
        Grid.Instance.RemoveItem(info.objectItem, info.obj.transform.position);

        Destroy(info.obj);

        if (info.objectItem.requiredCellType == itemType.None && info.objectItem.type != itemType.WindowDecoration)
        {
            grid.SetClear(info.cells);
        }

        manager.RemoveObject(obj.GetInstanceID());
    }

    /// <summary>
    /// Takes a dragged object off the grid using the position and cells saved in its ObjectInfo.
    /// Its ObjectManager record is kept, so the object can be put back.
    /// </summary>
    void RemoveObjectFromGrid(ObjectInfo info)
    {
        Grid.Instance.RemoveItem(info.objectItem, info.position);
        if (info.objectItem.requiredCellType == itemType.None)
        {
            grid.SetClear(info.cells);
        }
    }

    /// <summary>
    /// Snaps a decoration preview to the closest matching wall around the mouse cell. Five points
    /// are tested: the cell centre and the four points half a cell away along x and z. Window
    /// decorations need a window; wall decorations need a solid wall without a window. Only cells
    /// inside count. The rotation is chosen so that rotation * Vector3.right points from the cell
    /// to the wall, which GetWallLocation relies on. With no match, the preview follows the raw
    /// mouse position. Returns whether it snapped.
    /// </summary>
    bool MoveWallDecoration(GameObject obj, Item item, int layer, bool instant = true)
    {
        var cell = grid.GetCell(grid.MouseGridPosition, layer);

        float smallest = float.MaxValue;
        var placedDecoration = false;

        for (int x = -1; x < 2; x++)
        {
            for (int z = -1; z < 2; z++)
            {
                if (x == 0 || z == 0)
                {
                    var pos = new Vector3(cell.worldPosition.x + 0.5f * x, grid.currentHeight, cell.worldPosition.z + 0.5f * z);

                    if ((item.type == itemType.WindowDecoration && wallPlacer.ContainsWindow(pos))
                        || (wallPlacer.ContainsSolidWall(pos) && item.type == itemType.WallDecoration && !wallPlacer.ContainsWindow(pos)))
                    {
                        if (cell.insideRestaurant)
                        {
                            var currentDist = Vector3.Distance(grid.MouseWorldPosition, pos);

                            if (currentDist < smallest)
                            {
                                obj.transform.position = cell.worldPosition;
                                obj.transform.rotation = Quaternion.LookRotation(pos - cell.worldPosition) * Quaternion.Euler(0, -90, 0);

                                placedDecoration = true;
                                smallest = currentDist;
                            }
                        }
                    }
                }
            }
        }

        if (!placedDecoration)
        {
            obj.transform.position = Grid.Instance.MouseWorldPosition;
        }

        return placedDecoration;
    }

    /// <summary>
    /// Tests the same five points as MoveWallDecoration. It succeeds on the first matching wall,
    /// provided the cell is inside and that wall position isn't already in decoratedWalls.
    /// </summary>
    bool CanPlaceWallDecoration(Item item, GridCell cell)
    {
        for (int x = -1; x < 2; x++)
        {
            for (int z = -1; z < 2; z++)
            {
                if (x == 0 || z == 0)
                {
                    var pos = new Vector3(cell.worldPosition.x + 0.5f * x, grid.currentHeight, cell.worldPosition.z + 0.5f * z);

                    if((item.type == itemType.WindowDecoration && wallPlacer.ContainsWindow(pos))
                        || (wallPlacer.ContainsSolidWall(pos) && item.type == itemType.WallDecoration && !wallPlacer.ContainsWindow(pos)))
                    {
                        if (cell.insideRestaurant && !decoratedWalls.ContainsKey(pos))
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Rebuilds the wall position from a decoration's cell and rotation: half a cell along the
    /// rotated right axis, rounded to tenths. A cell at (2,0,3) with a 90 degree yaw gives
    /// (2,0,2.5).
    /// </summary>
    Vector3 GetWallLocation(GridCell cell, Quaternion rotation)
    {
        var pos = cell.worldPosition + rotation * Vector3.right * 0.5f;
        return new Vector3(Mathf.Round(pos.x * 10) / 10.0f, Mathf.Round(pos.y * 10) / 10.0f, Mathf.Round(pos.z * 10) / 10.0f);
    }

    /// <summary>
    /// Dictionary.Add throws if this wall already has an entry, so the old entry must be removed
    /// first, as Move and RemoveItem do.
    /// </summary>
    void PlaceDecoration(GridCell cell, Quaternion rotation, GameObject gameObject)
    {
        decoratedWalls.Add(GetWallLocation(cell, rotation), gameObject);
    }

    void RemoveDecoration(GridCell cell, Quaternion rotation)
    {
        decoratedWalls.Remove(GetWallLocation(cell, rotation));
    }

    /// <summary>
    /// Called through WallPlacer.removeWall. The decoration is found only if wallPosition equals
    /// the key GetWallLocation built, and it is then removed with a refund, like a manual removal.
    /// </summary>
    void WallRemoved(Vector3 wallPosition)
    {
        if (decoratedWalls.ContainsKey(wallPosition))
        {
            RemoveItem(decoratedWalls[wallPosition]);
            decoratedWalls.Remove(wallPosition);
        }
    }
}
