/*
 * Holds a window's name, which the guest context menu sets.
 */
using UnityEngine;

public class WindowName : MonoBehaviour
{
    public string windowName;
}
