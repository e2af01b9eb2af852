/*
 * Tracks what the mouse points at. Every frame it raycasts from the camera through the cursor,
 * keeps all the hits, and classifies the nearest hit on the current grid layer as an interactable
 * type, which other code reads through IsInteractable. GetObject is static and works from the hits
 * stored by the last Update, so it returns null before the first raycast and while the camera
 * rotates.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseInput : Singleton<MouseInput>
{
    public GameObject ObjectUnderMouse;
    public GameObject selectedObject;
    public LayerMask mask;
    private Camera cam;
    private RaycastHit[] hit;
    private InteractableType currentType;


    public Vector3 lastNormal;
    void Start()
    {

        cam = CameraControlls.Instance.gameObject.GetComponentInChildren<Camera>();
    }
    void Update()
    {
        Ray ray = MouseInput.Instance.cam.ScreenPointToRay(Input.mousePosition);
        // The ray reaches 1000 units, hits only layers in mask and ignores trigger colliders.
        hit = Physics.RaycastAll(ray, 1000, Instance.mask, QueryTriggerInteraction.Ignore);
        currentType = UpdateInteractableType();

        GameObject overObj = GetObject();

        // A left click on an object that is not a waiter, has no IContextMenuObject and is not
        // under UI clears selectedObject.
        if(overObj != null && Input.GetMouseButtonDown(0) && currentType != InteractableType.Waiter && overObj.GetComponent<IContextMenuObject>() == null && !EventSystem.current.IsPointerOverGameObject())
        {
            selectedObject = null;
        }
    }
    public static GameObject GetObject()
    {
        if (CameraControlls.Instance.rotating)
            return null;

        if (Instance.hit == null)
            return null;

        float closestDist = float.MaxValue;

        GameObject closestObject = null;

        for (int i = 0; i < Instance.hit.Length; i++)
        {
            if (Instance.hit[i].collider == null)
                continue;

            // Hits whose collider transform sits on a different grid layer are skipped, so objects
            // on other floors cannot be picked.
            if (Grid.Instance.PositionToLayer(Instance.hit[i].collider.transform.position) != Grid.Instance.currentLayer)
                continue;


            if (Instance.hit[i].distance >= closestDist)
            {
                continue;
            }
            else
            {
                closestObject = Instance.hit[i].collider.gameObject;
                closestDist = Instance.hit[i].distance;

                // lastNormal is updated on each closer hit, so it ends with the nearest hit's
                // normal.
                Instance.lastNormal = Instance.hit[i].normal;
            }

        }
        return closestObject;
    }
    public Order GetOrder()
    {
        return null;
    }
    private InteractableType UpdateInteractableType()
    {
        GameObject obj = GetObject();

        if (obj == null)
            return InteractableType.None;

        StaffMember waiter = obj.GetComponent<Waiter>();
        DoughMixer mixer = obj.GetComponent<DoughMixer>();
        Furnace oven = obj.GetComponent<Furnace>();
        Cabinet cabinet = obj.GetComponent<Cabinet>();
        Guest guest = obj.GetComponent<Guest>();

        // The checks run in a fixed order, so an object with several of these components reports
        // the first match. A Guest counts even when disabled.
        if (waiter != null && waiter.isActiveAndEnabled)
            return InteractableType.Waiter;
        if (mixer != null && mixer.isActiveAndEnabled)
            return InteractableType.Mixer;
        if (oven != null && oven.isActiveAndEnabled)
            return InteractableType.Oven;
        if (cabinet != null && cabinet.isActiveAndEnabled)
            return InteractableType.Cabinet;
        if (guest != null)
            return InteractableType.Guest;


        return InteractableType.None;
    }
    public static InteractableType IsInteractable()
    {
        return Instance.currentType;
    }
}
