using UnityEngine;

/// <summary>
/// Game speed. targetTimescale is the chosen speed (the speed buttons, Speed1-3 keys); pausing
/// keeps it, so UnPause returns to it. currentTimescale is the scale given to Time.timeScale.
/// </summary>
public class TimeScaleManager : MonoBehaviour
{
    public float targetTimescale = 1;
    public float currentTimescale { get { return paused ? 0 : targetTimescale; } }
    bool paused;

    void Update()
    {
        if (Input.GetKeyDown(InputManager.Instance.keys[Keys.Speed1]))
            SetScale(1);
        if (Input.GetKeyDown(InputManager.Instance.keys[Keys.Speed2]))
            SetScale(2);
        if (Input.GetKeyDown(InputManager.Instance.keys[Keys.Speed3]))
            SetScale(3);

        // The pause key toggles.
        if (Input.GetKeyDown(InputManager.Instance.keys[Keys.Pause]))
        {
            if (paused)
                UnPause();
            else
                Pause();
        }

        ApplyScale();
    }

    public void Pause()
    {
        paused = true;
        ApplyScale();
    }

    public void UnPause()
    {
        paused = false;
        ApplyScale();
    }

    /// <summary>
    /// Choosing a speed also ends a pause.
    /// </summary>
    public void SetScale(float scale)
    {
        targetTimescale = scale;
        paused = false;
        ApplyScale();
    }

    void ApplyScale()
    {
        Time.timeScale = currentTimescale;
    }
}
