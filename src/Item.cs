/*
 * Asset that describes one placeable thing: its footprint on the grid, prefab and ghost prefab,
 * cost, unlock threshold, stats, and display image.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu]
public class Item : ScriptableObject
{
    public string itemName;
    public Vector2Int gridSize;
    public GameObject prefab;
    public GameObject ghostPrefab;
    public itemType type;
    public bool dontDeselect;
    public int guestAmountToUnlock;
    public int cost;
    public CellStats stats;
    public Texture2D image;
    public float imageSizeMultiplier = 1;
    public itemType requiredCellType;
    public bool outsideItem;
    public bool hideReachabilityFootsteps;
    /// <summary>
    /// These hooks are empty here, so subclasses can override them to react when the item is placed
    /// or removed.
    /// </summary>
    public virtual void PlaceItem() { }
    public virtual void RemoveItem() { }
}
