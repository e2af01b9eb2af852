using UnityEngine;

/// <summary>
/// Tutorial cover over the item panel: child x holds the blockers of tab x, and its child y covers
/// tile y of that tab, so a covered tile cannot be clicked.
/// </summary>
public class ItemBlockerOverlay : MonoBehaviour
{
    /// <summary>
    /// Uncovers tile y of tab x; the tutorial states call it every frame of their step.
    /// </summary>
    public void DisableBlockerTile(int x, int y)
    {
        transform.GetChild(x).GetChild(y).gameObject.SetActive(false);
    }
}
