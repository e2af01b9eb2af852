/*
 * Marks the transform that carried items are parented under.
 */
using UnityEngine;

public class ItemCarrier : MonoBehaviour
{
    public Transform itemParent;
}
