/*
 * Pause menu window run through the window manager. On Escape, with no save dialog and no windows
 * open, it pauses time and opens itself, or it unpauses and closes when it already sits under a
 * Window. Opening the quit or save sub-window sets shouldBeOpen, and UpdateWindow closes this menu
 * while either sub-window shows. Once both are gone, UpdateWindow reopens it. OnClose unpauses and
 * unlocks the camera only when neither sub-window is showing.
 */
using UnityEngine;

public class EscapeMenu : MonoBehaviour, IActiveWindow
{
    public GameObject MainMenu;
    public GameObject SaveDialog;
    public TimeScaleManager timeScaleManager;
    public GameObject QuitWindow;
    public bool shouldBeOpen { get; private set; }

    public void OnOpen()
    {
        CameraControlls.Instance.lockCamera = true;
    }

    public void OnClose()
    {
        // When the menu closes only because a sub-window opened, the game stays paused and
        // shouldBeOpen stays set, so the menu comes back afterwards.
        if (!QuitWindow.activeInHierarchy && !SaveDialog.activeInHierarchy)
        {
            timeScaleManager.UnPause();
            shouldBeOpen = false;
            CameraControlls.Instance.lockCamera = false;
        }
    }

    public void UpdateWindow()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !SaveDialog.activeInHierarchy && WindowManagerNew.Instance.windowsOpenCount == 0)
        {
            // Having a Window parent is taken as the sign that the menu is currently open.
            if (!GetComponentInParent<Window>())
            {
                timeScaleManager.Pause();
                WindowManagerNew.Instance.OpenWindow(gameObject);
            }
            else
            {
                timeScaleManager.UnPause();
                WindowManagerNew.Instance.CloseWindow(gameObject);
            }
        }

        if (QuitWindow.activeInHierarchy || SaveDialog.activeInHierarchy)
        {
            WindowManagerNew.Instance.CloseWindow(gameObject);
        }
        else if(shouldBeOpen && !gameObject.activeInHierarchy)
        {
            WindowManagerNew.Instance.OpenWindow(gameObject);
        }
    }

    public void Quit()
    {
        GameManager.RetrunToMenu();
    }

    public void OpenQuitWindow()
    {
        WindowManagerNew.Instance.OpenWindow(QuitWindow);
        shouldBeOpen = true;
    }

    public void OpenSaveMenu()
    {
        WindowManagerNew.Instance.OpenWindow(SaveDialog);
        shouldBeOpen = true;
    }

    public void CloseCloseWindow()
    {
        WindowManagerNew.Instance.CloseWindow(QuitWindow);
    }

    public void Save()
    {
        if (!PersistentStorage.Instance.Save())
            OpenSaveMenu();
    }
}
