/*
 * Opens context-menu windows when the player left-clicks an object in the world. Update checks
 * each click, and acts only if the click is not over UI, the game is not in edit placement mode
 * and the object implements IContextMenuObject. OpenContextMenu then either reopens the window
 * already showing that object's data, or clones the template menu whose context type matches the
 * data's type. A cloned menu is wrapped in a window through WindowManagerNew, and the
 * window-to-data pair is recorded. WindowClosed drops the pair when the window's close event
 * fires, so a later click builds a fresh window.
 */
using RennoTo;
using System.Collections.Generic;
using UnityEngine;
using ContextMenu = RennoTo.ContextMenu;

public class ContextMenuManager : Singleton<ContextMenuManager>
{
    [SerializeField] public ContextMenu[] contextMenus;
    public ContextMenu currentlyOpen;
    [SerializeField] public Camera cam;
    public RectTransform canvas;
    public GameObject guestWindowPrefab;
    public Dictionary<Window, ContextMenuData> currentlyOpenWindows = new Dictionary<Window, ContextMenuData>();

    void Start()
    {
        CloseCurrentContextMenu();
    }

    public void AddContextMenu(ContextMenu contextMenu)
    {
    }

    /// <summary>
    /// Hides every template menu and closes the tracked menu, if one is set. Start calls this so
    /// the templates begin inactive.
    /// </summary>
    public void CloseCurrentContextMenu()
    {
        for (int i = 0; i < contextMenus.Length; i++)
        {
            contextMenus[i].gameObject.SetActive(false);
        }
        
        if (currentlyOpen != null)
        {
            currentlyOpen.CloseContextMenu();
            currentlyOpen = null;
        }  
    }

    void OpenContextMenu(ContextMenuData data, Vector3 position)
    {
        // A click on an object whose data already has a window calls Open on that window instead
        // of creating another. Window.Open closes a window that is already open, so a repeat click
        // toggles it shut.
        if (currentlyOpenWindows.ContainsValue(data))
        {
            foreach (KeyValuePair<Window, ContextMenuData> contextMenu in currentlyOpenWindows)
            {
                if (contextMenu.Value == data)
                {
                    contextMenu.Key.Open();
                }
            }
        }
        else
        {
            for (int i = 0; i < contextMenus.Length; i++)
            {
                // Only the first template whose context type equals the data's runtime type is
                // used. If none match, nothing opens.
                if (contextMenus[i].GetContextType() == data.GetType())
                {
                    GameObject contextWindow = Instantiate(contextMenus[i].gameObject);
                    contextWindow.transform.parent = Singleton<WindowManagerNew>.Instance.transform;
                    contextWindow.GetComponent<ContextMenu>().OpenContextMenu(data, position);
                    Window window = Singleton<WindowManagerNew>.Instance.CreateNewWindow(contextWindow, true);
                    currentlyOpenWindows.Add(window, data);
                    // This subscription is what lets WindowClosed remove the dictionary entry once
                    // the window closes.
                    window.closeEvent += WindowClosed;
                    Singleton<WindowManagerNew>.Instance.OpenWindow(contextWindow);
                    contextWindow.SetActive(true);
                    break;
                }
            }
        }
    }

    private void Update()
    {
        // While a menu is tracked, it is refreshed every frame.
        if (currentlyOpen != null)
        {
            currentlyOpen.RefreshContextMenu();
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                if (ObjectManager.placementMode != PlacementMode.Edit)
                {
                    if (MouseInput.IsInteractable() != InteractableType.None)
                    {
                        GameObject gameObject = MouseInput.GetObject();
                        if (gameObject != null)
                        {
                            if (gameObject.TryGetComponent(out IContextMenuObject iContextMenuObject))
                            {
                                OpenContextMenu(iContextMenuObject.GetContextMenuData(), Input.mousePosition);
                            }
                        }
                    }
                }
            }
        }
    }

    private void WindowClosed(Window window)
    {
        currentlyOpenWindows.Remove(window);
    }
}
