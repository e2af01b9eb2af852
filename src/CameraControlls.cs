using UnityEngine;

/// <summary>
/// Camera rig: this object is the pivot on the ground and the camera is its first child. The pivot
/// eases toward newPosition and turns to newRotation, which the bound keys, right-drag and edge
/// scrolling change.
/// </summary>
public class CameraControlls : Singleton<CameraControlls>
{
    public Camera cam;
    public float panSpeed = 10;
    public float rotationSpeed = 90;
    /// <summary>
    /// How fast the pivot catches up with newPosition.
    /// </summary>
    public float movementTime = 5;
    /// <summary>
    /// Width in pixels of the screen border that scrolls the camera when edge scrolling is on.
    /// </summary>
    public float edgeSize = 10;
    /// <summary>
    /// Layers hidden while a stat overlay is shown, so nothing covers the floor.
    /// </summary>
    public LayerMask overlayHiddenLayers;

    /// <summary>
    /// Set by RecordOptions; while true, its sliders change panSpeed and rotationSpeed.
    /// </summary>
    public bool debugCamera;
    /// <summary>
    /// While true, input does not move the camera.
    /// </summary>
    public bool lockCamera;
    /// <summary>
    /// True while the right mouse button drags the camera around.
    /// </summary>
    public bool rotating;
    /// <summary>
    /// Whether the current or last right-button press rotated the camera, so a release without
    /// rotating can count as a right click. Cleared when the button goes down.
    /// </summary>
    public bool rotated;

    public Vector3 newPosition;
    Quaternion newRotation;
    Vector3 dragStart;
    Vector3 lastMousePosition;

    // Moving the mouse this many pixels with the right button down starts rotating.
    const float dragThreshold = 5;

    void Start()
    {
        newPosition = transform.position;
        newRotation = transform.rotation;
    }

    void Update()
    {
        if (!lockCamera)
        {
            HandleKeys();
            HandleMouse();
        }
        else
        {
            rotating = false;
        }

        // Unscaled, so the camera still moves while the game is paused.
        transform.position = Vector3.Lerp(transform.position, newPosition, Time.unscaledDeltaTime * movementTime);
        // Rotation already changes a little each frame, so it is applied directly.
        transform.rotation = newRotation;
    }

    void HandleKeys()
    {
        Vector3 direction = Vector3.zero;
        if (Input.GetKey(InputManager.Instance.keys[Keys.Up]))
            direction += Vector3.forward;
        if (Input.GetKey(InputManager.Instance.keys[Keys.Down]))
            direction -= Vector3.forward;
        if (Input.GetKey(InputManager.Instance.keys[Keys.Left]))
            direction += Vector3.left;
        if (Input.GetKey(InputManager.Instance.keys[Keys.Right]))
            direction += Vector3.right;

        // Edge scrolling is on unless OptionsMenu stored it as off.
        if (PlayerPrefs.GetInt("EdgeScrolling", 1) == 1)
        {
            Vector3 mouse = Input.mousePosition;
            if (mouse.y >= Screen.height - edgeSize)
                direction += Vector3.forward;
            if (mouse.y <= edgeSize)
                direction -= Vector3.forward;
            if (mouse.x <= edgeSize)
                direction += Vector3.left;
            if (mouse.x >= Screen.width - edgeSize)
                direction += Vector3.right;
        }

        if (direction != Vector3.zero)
        {
            // Moves relative to where the camera looks, kept flat on the ground.
            Vector3 forward = newRotation * Vector3.forward;
            forward.y = 0;
            forward = forward.normalized;
            Vector3 right = new Vector3(forward.z, 0, -forward.x);
            newPosition += (forward * direction.z + right * direction.x).normalized * panSpeed * Time.unscaledDeltaTime;
        }

        // rotationSpeed is in degrees per second; left turns the view to the left.
        if (Input.GetKey(InputManager.Instance.keys[Keys.RotateCameraLeft]))
            newRotation = Quaternion.Euler(0, -rotationSpeed * Time.unscaledDeltaTime, 0) * newRotation;
        if (Input.GetKey(InputManager.Instance.keys[Keys.RotateCameraRight]))
            newRotation = Quaternion.Euler(0, rotationSpeed * Time.unscaledDeltaTime, 0) * newRotation;
    }

    void HandleMouse()
    {
        if (Input.GetMouseButtonDown(1))
        {
            rotated = false;
            dragStart = Input.mousePosition;
            lastMousePosition = Input.mousePosition;
        }

        if (Input.GetMouseButton(1))
        {
            if (!rotated && (Input.mousePosition - dragStart).magnitude > dragThreshold)
            {
                rotated = true;
            }

            rotating = rotated;
            if (rotating)
            {
                // With rotationSpeed 90, each pixel of horizontal drag turns 0.45 degrees.
                float delta = Input.mousePosition.x - lastMousePosition.x;
                newRotation = Quaternion.Euler(0, delta * rotationSpeed / 200f, 0) * newRotation;
            }
            lastMousePosition = Input.mousePosition;
        }
        else
        {
            rotating = false;
        }
    }

    /// <summary>
    /// Puts the pivot at once at the given position and rotation.
    /// </summary>
    public void SetTransfrom(Vector3 position, Quaternion rotation)
    {
        newPosition = position;
        newRotation = rotation;
        transform.position = position;
        transform.rotation = rotation;
    }

    public void EnableOverlay()
    {
        cam.cullingMask = cam.cullingMask & ~overlayHiddenLayers;
    }

    public void DisableOverlay()
    {
        cam.cullingMask = cam.cullingMask | overlayHiddenLayers;
    }
}
