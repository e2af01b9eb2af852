/*
 * Lets the player click a placed object to select it and open a menu window above it. The menu's
 * Move and Remove actions are forwarded to the ObjectPlacer on the same GameObject. Each frame,
 * Update keeps the open window pinned 2 units above the selection and drops the selection whenever
 * a placement mode is active. It also fades a hover highlight onto the object under the mouse and
 * opens a window on click. Move sets waitForMovementToBeFinished, which blocks new selections
 * until the placer reports it is no longer moving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ObjectSelector : MonoBehaviour
{
    public GameObject currentlyMovingObject;
    public GameObject defaultObjectWindow;
    public Transform objectMenuParent;
    GameObject currentObjectWindow;
    /// <summary>
    /// Maps each menu prefab to its single instantiated window, so windows are created once and
    /// then reused.
    /// </summary>
    Dictionary<GameObject, GameObject> objectMenus = new Dictionary<GameObject, GameObject>();
    ObjectPlacer placer;

    bool waitForMovementToBeFinished;

    GameObject prefObjectUnderMouse;

    /// <summary>
    /// alpha is the hover tint: it is eased toward 0.05 and reset to 0 when the hovered object
    /// changes. alphaRef holds SmoothDamp's velocity between frames.
    /// </summary>
    float alpha = 0;
    float alphaRef;

    void Start()
    {
        defaultObjectWindow.SetActive(false);
        placer = GetComponent<ObjectPlacer>();
    }

    void Update()
    {
        if (currentlyMovingObject != null && !waitForMovementToBeFinished)
        {
            // WorldToScreenPoint gives pixel coordinates, which are used directly as the window's
            // position.
            currentObjectWindow.transform.position = Singleton<CameraControlls>.Instance.cam.WorldToScreenPoint(currentlyMovingObject.transform.position + Vector3.up * 2);
            OutlineManager.instance.AddOutlineObject(currentlyMovingObject);
        }
        // Any active placement mode ends the selection and hides both windows.
        if (ObjectManager.placementMode != PlacementMode.None)
        {
            currentlyMovingObject = null;
            defaultObjectWindow.gameObject.SetActive(false);
            if (currentObjectWindow != null)
            {
                currentObjectWindow.SetActive(false);
            }
        }

        if(currentlyMovingObject != null && Input.GetKeyDown(InputManager.Instance.keys[Keys.Delete]))
        {
            Remove();
        }

        // Stops here when the pointer is over UI or an item is being placed, so clicks on a menu
        // neither reselect nor deselect.
        if (EventSystem.current.IsPointerOverGameObject() || ObjectManager.placementMode == PlacementMode.Item)
        {
            return;
        }

        GameObject objectUnderMouse = MouseInput.GetObject();
        if (objectUnderMouse != prefObjectUnderMouse)
        {
            alpha = 0;
            prefObjectUnderMouse = objectUnderMouse;
        }
        // Only objects known to the ObjectManager, outside Edit, LandBuying and Painting modes,
        // and not trees, paths or waiters can be hovered and selected.
        if (Singleton<ObjectManager>.Instance.Contains(objectUnderMouse) && !waitForMovementToBeFinished && ObjectManager.placementMode != PlacementMode.Edit && ObjectManager.placementMode != PlacementMode.LandBuying && ObjectManager.placementMode != PlacementMode.Painting && Singleton<ObjectManager>.Instance.GetObject(objectUnderMouse.GetInstanceID()).objectItem.type != itemType.Tree && Singleton<ObjectManager>.Instance.GetObject(objectUnderMouse.GetInstanceID()).objectItem.type != itemType.Path && Singleton<ObjectManager>.Instance.GetObject(objectUnderMouse.GetInstanceID()).objectItem.type != itemType.Waiter)
        {

            alpha = Mathf.SmoothDamp(alpha, 0.05f, ref alphaRef, 0.15f);
            OutlineManager.instance.AddColorObject(MouseInput.GetObject(), new Color(1, 1, 1, alpha));

            


            if (Input.GetMouseButtonDown(0))
            {
                // An object with a MenuContainer gets its own reused window; one without it uses
                // the shared default window.
                MenuContainer menuContainer = objectUnderMouse.GetComponent<MenuContainer>();

                if (currentObjectWindow != null)
                {
                    currentObjectWindow.SetActive(false);
                }
                if (menuContainer != null)
                {
                    currentObjectWindow = GetInstanceFromMenuPrefab(menuContainer.menuPrefab);
                    currentObjectWindow.SetActive(true);

                    ObjectMenu objectMenu = currentObjectWindow.GetComponent<ObjectMenu>();
                    if (objectMenu != null)
                    {
                        objectMenu.GetComponent<ObjectMenu>().selector = this;
                    }

                    // For a storage rack, fridge or colour-picking object, the window is told
                    // which object it now shows. This requires the matching menu component on that
                    // window.
                    if (objectUnderMouse.GetComponent<StorageRack>())
                    {
                        currentObjectWindow.GetComponent<StorageObjectMenu>().Select(objectUnderMouse.GetComponent<StorageRack>());
                    }

                    if (objectUnderMouse.GetComponent<Fridge>())
                    {
                        currentObjectWindow.GetComponent<FridgeObjectMenu>().Select(objectUnderMouse.GetComponent<Fridge>());
                    }

                    if (objectUnderMouse.GetComponent<ColorPickingObject>())
                    {
                        currentObjectWindow.GetComponent<ColorPickingWindow>().Select(objectUnderMouse.GetComponent<ColorPickingObject>());
                    }



                }
                else
                {
                    defaultObjectWindow.SetActive(true);
                    currentObjectWindow = defaultObjectWindow;
                }

                currentlyMovingObject = objectUnderMouse;
                currentObjectWindow.transform.position = Singleton<CameraControlls>.Instance.cam.WorldToScreenPoint(currentlyMovingObject.transform.position + Vector3.up * 2);
                // The default window is renamed to the selected object's name without "(Clone)".
                defaultObjectWindow.name = currentlyMovingObject.name.Replace("(Clone)", "");

            }
        }

        // This parses as (click and not on a managed object) or any placement mode, so clicking
        // empty space deselects.
        if (Input.GetMouseButtonDown(0) && !Singleton<ObjectManager>.Instance.Contains(objectUnderMouse) || ObjectManager.placementMode != PlacementMode.None)
        {
            currentlyMovingObject = null;

            if (currentObjectWindow != null)
            {
                currentObjectWindow.gameObject.SetActive(false);
            }
        }

        // The movement lock is released once the placer stops moving.
        if (!placer.IsMoving())
        {
            waitForMovementToBeFinished = false;
        }
    }

    public void Move()
    {

        // Both Move and Remove need an object selected. They refuse with an "Item is in use" hint
        // when the ObjectManager reports it as not movable.
        if (!Singleton<ObjectManager>.Instance.ObjectIsMoveable(currentlyMovingObject.GetInstanceID()))
        {
            Singleton<PlacementHints>.Instance.SetText($"Item is in use");
            return;
        }
        currentObjectWindow.gameObject.SetActive(false);
        placer.Move(currentlyMovingObject);
        // Clearing the selection stops Update from re-pinning the window while the object moves.
        currentlyMovingObject = null;
        waitForMovementToBeFinished = true;
    }

    public void Remove()
    {
       

        if (!Singleton<ObjectManager>.Instance.ObjectIsMoveable(currentlyMovingObject.GetInstanceID()))
        {
            Singleton<PlacementHints>.Instance.SetText($"Item is in use");
            return;
        }
        currentObjectWindow.gameObject.SetActive(false);
        placer.RemoveItem(currentlyMovingObject);
        currentlyMovingObject = null; 
    }

    GameObject GetInstanceFromMenuPrefab(GameObject objectMenuPrefab)
    {
        if (objectMenus.ContainsKey(objectMenuPrefab))
        {
            return objectMenus[objectMenuPrefab];
        }


        GameObject objectMenu = Instantiate(objectMenuPrefab);
        objectMenu.transform.SetParent(objectMenuParent, false);



        objectMenus.Add(objectMenuPrefab, objectMenu);

        return objectMenu;
    }
}
