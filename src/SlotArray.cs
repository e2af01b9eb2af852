/*
 * Passes per-slot image and border changes to a fixed array of MenuSlots, and can clear or notify
 * all of them at once.
 */
using UnityEngine;

public class SlotArray : MonoBehaviour
{
    public MenuSlot[] menuSlots;

    public void SetImage(int slot, Texture2D image)
    {
        // An out-of-range slot is logged, and the array access below then throws
        // IndexOutOfRangeException.
        if (slot < 0 || slot > this.menuSlots.Length - 1)
        {
            Debug.LogError("Out of index");
        }
        this.menuSlots[slot].SetImage(image);
    }

    public void SetBoderActive(int slot, bool value)
    {
        if (slot < 0 || slot > this.menuSlots.Length - 1)
        {
            Debug.LogError("Out of index");
        }
        this.menuSlots[slot].SetBorderActive(value);
    }

    public void ResetSlotArray()
    {
        for (int i = 0; i < this.menuSlots.Length; i++)
        {
            this.menuSlots[i].SetImage(null);
            this.menuSlots[i].SetBorderActive(false);
        }
    }

    /// <summary>
    /// Only slots with an active border play their pop.
    /// </summary>
    public void Notify()
    {
        for (int i = 0; i < this.menuSlots.Length; i++)
        {
            this.menuSlots[i].Notify();
        }
    }
}
