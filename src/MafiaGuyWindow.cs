/*
 * Window that appears when a mafia visitor enters.
 */
using UnityEngine;

public class MafiaGuyWindow : Singleton<MafiaGuyWindow>
{
    /// <summary>
    /// The only write here sets it to true, so Open shows the window at most once per instance.
    /// </summary>
    bool opened;

    public void Open()
    {
        if(opened)
        {
            return;
        }

        opened = true;

        Singleton<WindowManagerNew>.Instance.OpenWindow(gameObject);
    }
}
