/*
 * Outlines the window's guest every frame, because the outline queue is cleared after each render.
 */
using UnityEngine;

public class GuestWindow : MonoBehaviour
{
    public Guest guest;

    void Update()
    {
        OutlineManager.instance.AddOutlineObject(guest.gameObject);
    }
}
