/*
 * Controls the mouse cursor textures. Start confines the cursor to the game window, shows the
 * default cursor and subscribes to placement-mode changes. After that, UpdateCursor shows the
 * removal cursor in edit mode and the default cursor in every other mode. ResetCursor restores the
 * default cursor on demand.
 */
using UnityEngine;

public class CursorController : Singleton<CursorController>
{
    public Texture2D cursor;
    public Texture2D removalCursor;
    public Texture2D footstepsCursor;
    public Texture2D leftMouse, rightMouse;
    public ObjectPlacer placer;

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.SetCursor(cursor, Vector2.zero, CursorMode.Auto);

        ObjectManager.Instance.placementModeChanged += UpdateCursor;
    }

    private void UpdateCursor()
    {
        InteractableType currentCollider = MouseInput.IsInteractable();
        if (ObjectManager.placementMode == PlacementMode.Edit)
        {
            Cursor.SetCursor(removalCursor, Vector2.zero, CursorMode.Auto);
        }
        else
        {
            Cursor.SetCursor(cursor, Vector2.zero, CursorMode.Auto);
        }
    }

    public void ResetCursor()
    {
        Cursor.SetCursor(cursor, Vector2.zero, CursorMode.Auto);
    }
}
