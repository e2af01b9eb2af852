/*
 * Caps the application's target frame rate at 120 on Awake.
 */
using UnityEngine;

public class FrameLimiter : MonoBehaviour
{
    private void Awake()
    {
        Application.targetFrameRate = 120;
    }
}
