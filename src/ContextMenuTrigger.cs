/*
 * Only holds a Foldout reference for a context menu, with no behaviour.
 */
using UnityEngine;
using RennoTo;

public class ContextMenuTrigger : MonoBehaviour
{
    public Foldout contextMenu;
}
