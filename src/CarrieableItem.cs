/*
 * Base component for objects a staff member can carry, with a helper that snaps the item onto a
 * parent and empty save hooks that subclasses can override.
 */
using UnityEngine;

public class CarrieableItem : MonoBehaviour, ISaveable
{
    public CarrieableItemType type;

    public void ReparentItem(Transform parent)
    {
        transform.parent = parent;
        transform.position = parent.position;
        transform.rotation = parent.rotation;
        transform.localPosition = Vector3.zero;
    }

    public virtual void Save(GameDataWriter writer)
    {

    }

    public virtual void Load(GameDataReader reader)
    {

    }
}
