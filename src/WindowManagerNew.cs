/*
 * Owns the UI windows under this transform, mapping each content object to the Window frame
 * created around it. Start wraps each child that has no Window yet, then hides all children.
 * OpenWindow applies group exclusivity and staggered placement before calling Window.Open.
 * Window's close event calls WindowClose, which updates the open count, notifies IActiveWindow
 * content and dismantles throwaway windows. Update handles screen resizes, drag bars, the Escape
 * key and per-frame refresh of active windows.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowManagerNew : Singleton<WindowManagerNew>
{
    public GameObject windowPrefab;
    public GameObject tabWindowPrefab;
    public GameObject[] centerOpeningWindows;
    public GameObject[] itemGroup;
    public GameObject[] managementGroup;
    /// <summary>
    /// windows maps content objects to their frames, and childrenWindows maps the instantiated
    /// frame objects to the same Window. Both are filled in CreateNewWindow and cleared in
    /// DestroyWindow.
    /// </summary>
    Dictionary<GameObject, Window> windows = new Dictionary<GameObject, Window>();
    Dictionary<GameObject, Window> childrenWindows = new Dictionary<GameObject, Window>();
    /// <summary>
    /// Holds frames whose content implements IActiveWindow, so that content gets OnOpen, OnClose
    /// and per-frame UpdateWindow calls.
    /// </summary>
    Dictionary<Window, IActiveWindow> activeWindows = new Dictionary<Window, IActiveWindow>();
    List<Window> destroyOnCloseWindows = new List<Window>();
    /// <summary>
    /// Kept in opening order; Escape closes its last entry.
    /// </summary>
    List<Window> openWindows = new List<Window>();

    Vector2 lastScreenSize;

    /// <summary>
    /// Eight edge points from ResetOpeningPositions that newly opened windows cycle through.
    /// </summary>
    Vector3[] openingPositions = new Vector3[8];

    /// <summary>
    /// The value modulo 8 picks the next opening position. OpenWindow increments it and WindowClose
    /// decrements it, both only for windows outside centerOpeningWindows.
    /// </summary>
    public int windowsOpenCount;

    void Start()
    {
        ResetOpeningPositions();
        lastScreenSize = new Vector3(Screen.width, Screen.height);

        //Windows do not yet have a Window component. Create them after the list is made to avoid infinte loop.
        List<GameObject> gameObjects = new List<GameObject>();
        // Children are copied first because CreateNewWindow moves each content object under a new
        // frame, and that frame is itself parented here. This changes the child list while the
        // loop would still be reading it.
        for (int i = 0; i < transform.childCount; i++)
        {
            gameObjects.Add(transform.GetChild(i).gameObject);
        }


        //Add child windows to list
        foreach (GameObject gameObject in gameObjects)
        {
            if (gameObject.GetComponent<Window>() == null) CreateNewWindow(gameObject, false);
        }

        // This pass covers the new frames too, so every window starts hidden.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void Update()
    {
        //Handle rezising windows on resolution change
        if (new Vector2(Screen.width, Screen.height) != lastScreenSize)
        {
            ResetOpeningPositions();
            lastScreenSize = new Vector2(Screen.width, Screen.height);
        }
        
        //If the window is being dragged, don't do anything
        for (int i = transform.childCount-1; i >= 0; i--)
        {
            GameObject childGameObject = transform.GetChild(i).gameObject;
            if (childrenWindows.ContainsKey(childGameObject) && childGameObject.activeSelf)
            {
                if (childrenWindows[childGameObject].UpdateDragBar())
                {
                    return;
                }
            }
        }

        // Escape closes only the newest window in openWindows, and only while nothing is being placed.
        if (Input.GetKeyDown(KeyCode.Escape) && openWindows.Count > 0 && ObjectManager.placementMode == PlacementMode.None)
        {
            openWindows[openWindows.Count - 1].Close();
            return;
        }

        //Update all windows
        foreach (KeyValuePair<Window, IActiveWindow> window in activeWindows)
        {
            window.Value.UpdateWindow();
        }
    }

    public void OpenWindow(GameObject window)
    {
        // Only content registered through CreateNewWindow can be opened; other objects are
        // ignored.
        if (!windows.ContainsKey(window)) return;

        // Opening a closed member of a group first closes every member of that group, so each
        // group shows one window at a time. If the window is already open, the group is left alone
        // and the Open call below toggles it shut.
        if (System.Array.Exists(itemGroup, element => element == window))
        {
            if (windows[window].closing)
            {
                for (int i = 0; i < itemGroup.Length; i++)
                {
                    CloseWindow(itemGroup[i]);
                }
            }
        }

        if (System.Array.Exists(managementGroup, element => element == window))
        {
            if (windows[window].closing)
            {
                for (int i = 0; i < managementGroup.Length; i++)
                {
                    CloseWindow(managementGroup[i]);
                }
            }
        }

        // Windows outside centerOpeningWindows move to the next opening position. Example: with
        // windowsOpenCount 9, the window goes to openingPositions[1] and the count becomes 10.
        if (windows[window].closing)
        {
            if (!System.Array.Exists<GameObject>(centerOpeningWindows, element => element == window))
            {
                int positionIndex = windowsOpenCount % 8;
                windows[window].transform.position = openingPositions[positionIndex];
                windowsOpenCount++;
            }
        }

        // Open returns false when it instead closed an open window, so only real openings are
        // pushed onto openWindows.
        if (windows[window].Open()) openWindows.Add(windows[window]);

        if (activeWindows.ContainsKey(windows[window]))
        {
            activeWindows[windows[window]].OnOpen();
        }
    }

    public void CloseWindow(GameObject window)
    {
        // The indexer throws KeyNotFoundException for content that was never registered.
        windows[window].Close();
    }

    /// <summary>
    /// Creates a new window containing object.
    /// </summary>
    /// <param name="currentWindow"> Object to be put in the window. </param>
    public Window CreateNewWindow(GameObject currentWindow, bool destroyOnClose)
    {
        // Content that already has a frame is not wrapped again; null comes back instead.
        if (windows.ContainsKey(currentWindow)) return null;

        // Tab content gets the tab frame prefab, and later TabWindowCreator.Init runs on the frame
        // root.
        bool isTabWindow = currentWindow.GetComponent<TabWindow>();

        GameObject window = isTabWindow ? Instantiate(tabWindowPrefab) : Instantiate(windowPrefab);
        window.transform.SetParent(transform, true);
        window.transform.position = currentWindow.transform.position;

        Window windowScript = window.GetComponentInChildren<Window>();
        windows.Add(currentWindow, windowScript);
        // childrenWindows is keyed by the instantiated root, which Update finds among this
        // transform's children.
        childrenWindows.Add(window, windowScript);
        windowScript.closeEvent += WindowClose;
        if (currentWindow.GetComponent<IActiveWindow>() != null) activeWindows.Add(windowScript, currentWindow.GetComponent<IActiveWindow>());

        // content must be set before Init, which sizes the frame from content.rect and reads its
        // name.
        windowScript.content = currentWindow.GetComponent<RectTransform>();

        // Reparenting keeps the world position. The local position and scale are then reset so the
        // content sits at the frame's origin at unit scale.
        currentWindow.transform.SetParent(windowScript.gameObject.transform, true);
        currentWindow.transform.localPosition = Vector3.zero;
        currentWindow.transform.localScale = Vector3.one;
        currentWindow.SetActive(true);
        window.GetComponentInChildren<DragBar>().canvas = GetComponentInParent<Canvas>();
        // Init deactivates the frame, so a new window stays hidden until OpenWindow is called.
        windowScript.Init();

        if (isTabWindow)
        {
            window.GetComponent<TabWindowCreator>().Init(currentWindow.transform);
        }

        // Frames listed here are dismantled by DestroyWindow when they close.
        if (destroyOnClose) destroyOnCloseWindows.Add(windowScript);

        return windowScript;
    }

    void WindowClose(Window window)
    {

        // Mirrors OpenWindow, which only increments the count for windows outside
        // centerOpeningWindows.
        if (!System.Array.Exists<GameObject>(centerOpeningWindows, element => element == window.content.gameObject))
        {
            windowsOpenCount--;
        }
        

        if (activeWindows.ContainsKey(window))
        {
            activeWindows[window].OnClose();
        }

        if (destroyOnCloseWindows.Contains(window))
        {
            DestroyWindow(window);
        }

        // Removal happens on every close, including toggles through Open, so Escape never targets
        // a closed window.
        openWindows.Remove(window);
    }

    void DestroyWindow(Window window)
    {
        // Every registry entry is removed right away, so lookups stop finding the window. The
        // object itself is destroyed two seconds later, leaving time for the close animation.
        windows.Remove(window.content.gameObject);
        childrenWindows.Remove(window.gameObject);
        destroyOnCloseWindows.Remove(window);
        if (activeWindows.ContainsKey(window))
        {
            activeWindows.Remove(window);
        }

        Destroy(window.gameObject, 2);
    }

    void ResetOpeningPositions()
    {
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right. The eight slots
        // are therefore bottom-left, bottom-right, bottom middle, top middle, top-right, top-left,
        // right middle, left middle.
        Vector3[] corners = new Vector3[4];
        ((RectTransform)transform).GetWorldCorners(corners);

        openingPositions[0] = corners[0];
        openingPositions[1] = corners[3];
        openingPositions[2] = Vector3.Lerp(corners[3], corners[0], 0.5f);
        openingPositions[3] = Vector3.Lerp(corners[1], corners[2], 0.5f);
        openingPositions[4] = corners[2];
        openingPositions[5] = corners[1];
        openingPositions[7] = Vector3.Lerp(corners[0], corners[1], 0.5f);
        openingPositions[6] = Vector3.Lerp(corners[2], corners[3], 0.5f);
    }

    public Window GetWindow(GameObject windowObject)
    {
        // Throws KeyNotFoundException for unregistered content.
        return windows[windowObject];
    }
}
