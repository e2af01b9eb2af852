/*
 * Debug and recording panel, opened by pressing F11 while Return is held. It offers cheats (buy
 * all land, set max profit, add money, spawn a seagull), and it scales the UI and hides world UI.
 * It can also change camera speeds and make the camera follow a clicked object. Start stores the
 * canvas reference resolution and the camera's default pan and rotation speeds. Update and
 * LateUpdate reapply settings from those stored values every frame, so the toggles and sliders
 * take effect live.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RecordOptions : Singleton<RecordOptions>
{
    /// <summary>
    /// Raised from HideWorldUI with the new visibility, so other components can show or hide their
    /// own world UI.
    /// </summary>
    public event System.Action<bool> UIVisabilityChange;

    public GameObject recordOptions;
    public Canvas canvas;
    public Toggle uiSize;
    public Toggle ShowWorldUi;
    public Toggle trackObject;
    public Slider cameraRotationSpeed;
    public Slider cameraPanSpeed;
    public GameObject wallprice;
    public GameObject blocker;
    private Transform tracktransform;
    public GameObject startingSeagul;
    public Progression progression;
    /// <summary>
    /// The canvas scaler's reference resolution at Start. Update rebuilds the resolution from these
    /// values, so repeated frames don't compound the scaling.
    /// </summary>
    float startWidth, startHeight;

    float defaultRotate, defaultPan;

    private Grid grid;

    // Start is called before the first frame update
    void Start()
    {
        startWidth = canvas.GetComponent<CanvasScaler>().referenceResolution.x;
        startHeight = canvas.GetComponent<CanvasScaler>().referenceResolution.y;
        defaultPan = Singleton<CameraControlls>.Instance.panSpeed;
        defaultRotate = Singleton<CameraControlls>.Instance.rotationSpeed;
        // The sliders hold multipliers of the default speeds. Since the current speed equals the
        // default here, both start at 1.
        cameraRotationSpeed.value = Singleton<CameraControlls>.Instance.rotationSpeed / defaultRotate;
        cameraPanSpeed.value = Singleton<CameraControlls>.Instance.panSpeed / defaultPan;
        grid = Singleton<Grid>.Instance;
    }

    public void BuyAllLand()
    {
        for (int i = 0; i < grid.gridSizeX; i++)
        {
            for (int j = 0; j < grid.gridSizeY; j++)
            {
                // Calls BuyLand for every (i, j) cell using 0 as the third GetCell argument.
                // Fences are updated once afterward, not per cell.
                Singleton<ObjectManager>.Instance.BuyLand(grid.GetCell(i, j, 0));
            }
        }
        grid.UpdateFences();
    }

    public void UnlockAll()
    {
        progression.maxProfit = 1000;
    }

    void Update()
    {
        // Outside debug-camera mode, the blocker is shown and the camera speeds are forced back to
        // their defaults. This undoes any slider change made while debugging.
        blocker.SetActive(!Singleton<CameraControlls>.Instance.debugCamera);
        if (!Singleton<CameraControlls>.Instance.debugCamera)
        {
            Singleton<CameraControlls>.Instance.panSpeed = defaultPan;
            Singleton<CameraControlls>.Instance.rotationSpeed = defaultRotate;
        }

        if (Input.GetKeyDown(KeyCode.F11) && Input.GetKey(KeyCode.Return))
        {
            Singleton<WindowManagerNew>.Instance.OpenWindow(recordOptions);
        }
        if (uiSize.isOn)
        {
            // Set every frame from the stored start size: four times it while the toggle is on,
            // the original size when off.
            canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(startWidth * 4, startHeight * 4);
        }
        else
        {
            canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(startWidth, startHeight);
        }
        if (Singleton<CameraControlls>.Instance.debugCamera)
        {
            // In debug mode, speed = slider × default; for example, a slider at 2 with a default
            // of 30 gives 60.
            Singleton<CameraControlls>.Instance.rotationSpeed = cameraRotationSpeed.value * defaultRotate;
            Singleton<CameraControlls>.Instance.panSpeed = cameraPanSpeed.value * defaultPan;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Only clicks that are not over UI and that hit an object pick a new track target;
            // otherwise the previous target is kept.
            if (!EventSystem.current.IsPointerOverGameObject() && MouseInput.GetObject() != null)
            {
                tracktransform = MouseInput.GetObject().transform;
            }
        }

    }

    private void LateUpdate()
    {
        // Runs after Update so world UI that other code shows is turned off again while the toggle
        // is off.
        if (!ShowWorldUi.isOn)
        {
            wallprice.SetActive(false);
        }

        if (tracktransform != null && trackObject.isOn)
        {
            // Keeps the camera's target on the tracked object every frame while tracking is on.
            Singleton<CameraControlls>.Instance.newPosition = tracktransform.position;
        }
    }

    public void AddMoney()
    {
        // Adds 1000, with the money effect placed at (0, -10, 0).
        Singleton<MoneyManager>.Instance.ReceiveMoney(Vector3.down * 10, 1000, MoneyType.Other);
    }

    public void HideWorldUI(bool value)
    {
        // When value is true, outlines are shown and the "UI" layer is added to the camera's
        // culling mask. When false, outlines are hidden and that layer bit is cleared.
        OutlineManager.instance.hideOutlines = !value;
        UIVisabilityChange?.Invoke(value);

        if (value)
        {
            int mask = Singleton<CameraControlls>.Instance.cam.cullingMask;
            Singleton<CameraControlls>.Instance.cam.cullingMask = mask | 1 << LayerMask.NameToLayer("UI");
        }
        else
        {
            int mask = Singleton<CameraControlls>.Instance.cam.cullingMask;
            Singleton<CameraControlls>.Instance.cam.cullingMask = mask & ~(1 << LayerMask.NameToLayer("UI"));
        }
    }

    public void DebugCameraToggle(bool value)
    {
        Singleton<CameraControlls>.Instance.debugCamera = value;
    }

    public void SpawnStartingSeagul()
    {
        Instantiate(startingSeagul);
    }
}
