/*
 * Builds the key bindings once, on Start, for movement, camera and item rotation, speed, pause,
 * floor and delete actions. Each binding is read from PlayerPrefs under the action's name, with a
 * default key as fallback. The public keys dictionary stays empty until this Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManager : Singleton<InputManager>
{
    private void Start()
    {
        // The stored string is parsed as a KeyCode name: with nothing stored under "Up", the
        // default "W" gives KeyCode.W, while a stored "UpArrow" gives KeyCode.UpArrow; Enum.Parse
        // throws if the string names no KeyCode.
        keys.Add(Keys.Up, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.Up.ToString(), KeyCode.W.ToString())));
        keys.Add(Keys.Left, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.Left.ToString(), KeyCode.A.ToString())));
        keys.Add(Keys.Down, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.Down.ToString(), KeyCode.S.ToString())));
        keys.Add(Keys.Right, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.Right.ToString(), KeyCode.D.ToString())));
        keys.Add(Keys.RotateCameraLeft, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.RotateCameraLeft.ToString(), KeyCode.Q.ToString())));
        keys.Add(Keys.RotateCameraRight, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.RotateCameraRight.ToString(), KeyCode.E.ToString())));
        keys.Add(Keys.RotateItem, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.RotateItem.ToString(), KeyCode.R.ToString())));

        keys.Add(Keys.Speed1, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.Speed1.ToString(), KeyCode.Alpha1.ToString())));
        keys.Add(Keys.Speed2, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.Speed2.ToString(), KeyCode.Alpha2.ToString())));
        keys.Add(Keys.Speed3, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.Speed3.ToString(), KeyCode.Alpha3.ToString())));

        keys.Add(Keys.Pause, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.Pause.ToString(), KeyCode.Space.ToString())));

        keys.Add(Keys.FloorUp, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.FloorUp.ToString(), KeyCode.PageUp.ToString())));
        keys.Add(Keys.FloorDown, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.FloorDown.ToString(), KeyCode.PageDown.ToString())));
        keys.Add(Keys.Delete, (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(Keys.Delete.ToString(), KeyCode.Delete.ToString())));
    }

    /// <summary>
    /// Filled only in Start; Add would throw if the same action were added twice.
    /// </summary>
    public Dictionary<Keys, KeyCode> keys = new Dictionary<Keys, KeyCode>();

    void Update()
    {

    }
}
