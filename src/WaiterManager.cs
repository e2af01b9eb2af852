/*
 * Keeps the list of staff members and drives them each frame. It runs one staff member's order
 * search in turn, fades in a name plate over the hovered staff member, handles click selection and
 * posts workload warnings. Each listed staff member is paid at the end of every day through the
 * clock event. Several methods cast list entries to Waiter, so every entry must be one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaiterManager : Singleton<WaiterManager>, ISaveable
{
    /// <summary>
    /// The order of this list is the order used by Save and Load.
    /// </summary>
    public List<StaffMember> waiters = new List<StaffMember>();

    public StaffMember currentSelected;

    public GameObject buyWaiterPrefab;
    public Item buyWaiterItem;
    public GameObject staffWindow;
    public Transform namePlateParent;
    public Text namePlate;

    private float nameAlpha;

    private int lastUpdate;

    private void Start()
    {
        // Hooks the wage payment to the end of each day.
        Singleton<Clock>.Instance.DayDone += PayStaff;
    }

    /// <summary>
    /// Mean number of seconds since each waiter's last rest. With no waiters this is 0/0, which
    /// gives NaN.
    /// </summary>
    public float GetAvarageTimeSinceRest()
    {
        float tally = 0;
        float count = 0;
        for (int i = 0; i < waiters.Count; i++)
        {
            tally += Time.time - ((Waiter)waiters[i]).lastRestTime;
            count++;
        }
        return tally / count;
    }

    public void BuyWaiter()
    {
        // Registered as a placed waiter item is, so ObjectManager saves it and makes it again on load.
        GameObject waiter = Instantiate(buyWaiterPrefab);
        // The grid cell under the spawn position becomes the object's single occupied cell and its
        // grid position.
        GridCell cell = Grid.Instance.CellFromWorldPoint(waiter.transform.position);
        ObjectManager.Instance.AddObject(waiter.GetInstanceID(), new ObjectInfo(buyWaiterItem, new[] { cell }, waiter, new Vector2Int((int)cell.gridPosition.x, (int)cell.gridPosition.y)));
        WindowManagerNew.Instance.CloseWindow(staffWindow);
    }

    public float GetSpeed()
    {
        float count = 0;
        for (int i = 0; i < waiters.Count; i++)
        {
            count += ((Waiter)waiters[i]).targetSpeed;
        }
        // Mean targetSpeed over the list, which is NaN when the list is empty.
        return count / waiters.Count;
    }

    public void DestroyWaiter(StaffMember waiter)
    {
        Destroy(waiter.gameObject);
    }

    void PayStaff()
    {
        for (int i = 0; i < waiters.Count; i++)
        {
            MoneyManager.Instance.SpendMoneyNoCheck(waiters[i].transform.position + Vector3.up, Restaurant.Instance.staffCost, MoneyType.StaffWages);
        }
    }

    void Update()
    {
        // Hidden every frame, then shown again below only while a staff member is hovered.
        namePlateParent.gameObject.SetActive(false);

        // Show name of staff member
        if (MouseInput.GetObject() != null && MouseInput.GetObject().GetComponent<StaffMember>())
        {
            // Alpha rises by 4 per real second, independent of Time.timeScale, so the plate is
            // fully opaque about 0.25 s after hovering starts.
            nameAlpha += Time.unscaledDeltaTime * 4;
            namePlateParent.gameObject.SetActive(true);
            namePlate.color = new Color(242 / 255f, 242 / 255f, 242 / 255f, nameAlpha);
            namePlate.text = MouseInput.GetObject().GetComponent<StaffMember>().staffname;
            namePlateParent.position = MouseInput.GetObject().transform.position;
        }
        else
        {
            // Moving off the staff member resets the fade.
            nameAlpha = 0;
        }

        // Update staff member
        lastUpdate++;
        // Round robin: with three staff members the index runs 1, 2, 0, 1, and so on, so each is
        // checked every third frame. With none, the index resets to 0 and the count guard below
        // prevents the access.
        if (lastUpdate > waiters.Count - 1)
            lastUpdate = 0;

        // Staff with OnJob false, such as those that have left, are skipped.
        if (waiters.Count > 0 && waiters[lastUpdate].OnJob)
            waiters[lastUpdate].UpdateStaffMemberOrder();

        // Set selected staff member
        if (Input.GetMouseButtonDown(0))
        {
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() && ObjectManager.placementMode != PlacementMode.Edit)
            {
                if (MouseInput.IsInteractable() == InteractableType.Waiter)
                {
                    // Clicking a fired staff member keeps the previous selection, and the return
                    // skips the workload checks for this frame.
                    if (!MouseInput.GetObject().GetComponent<StaffMember>().fired)
                    {
                        currentSelected = MouseInput.GetObject().GetComponent<StaffMember>();
                    }
                    return;
                }
                else
                {
                    // A click outside the UI and outside edit mode on anything but a staff member
                    // clears the selection.
                    currentSelected = null;
                }
            }
        }

        float tally = 0f, count = 0f;
        for (int i = 0; i < waiters.Count; i++)
        {
            tally += Time.time - ((Waiter)waiters[i]).lastRestTime;
            count += ((Waiter)waiters[i]).totalRestTime;
        }
        // Warns when the mean time since rest is over 125 s. If the mean exceeds 125 s, at least
        // one waiter does too, so a complainer name is found. With no waiters the division gives
        // NaN and the check is false.
        if (tally / waiters.Count > 125f)
        {
            string complainer = "";
            for (int i = 0; i < waiters.Count; i++)
            {
                if (Time.time - ((Waiter)waiters[i]).lastRestTime > 125f)
                {
                    complainer = waiters[i].staffname;
                    break;
                }
            }
            Singleton<RennoTo.MessageBox>.Instance.ShowMessage(complainer + " is compaining about the high workload", MessageType.Warning, Singleton<RennoTo.MessageBox>.Instance.lifeTime, false, "is compaining about the high workload");
        }
        for (int i = 0; i < waiters.Count; i++)
        {
            // This is checked every frame, so a waiter with more than 10 s of total rest keeps
            // triggering the message.
            if (((Waiter)waiters[i]).totalRestTime > 10f)
            {
                Singleton<RennoTo.MessageBox>.Instance.ShowMessage(waiters[i].staffname + " complains that there is nothing to do", MessageType.Warning, Singleton<RennoTo.MessageBox>.Instance.lifeTime, false, "一名员工抱怨无事可做");
            }
        }
    }

    /// <summary>
    /// Each Waiter writes its own data, and Load reads it back by list position, so the list must
    /// hold the same waiters in the same order.
    /// </summary>
    public void Save(GameDataWriter writer)
    {
        for (int i = 0; i < waiters.Count; i++)
        {
            // Save pos
            ((Waiter)waiters[i]).Save(writer);
        }
    }

    public void Load(GameDataReader reader)
    {
        for (int i = 0; i < waiters.Count; i++)
        {
            ((Waiter)waiters[i]).Load(reader);
        }
    }
}
