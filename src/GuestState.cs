/*
 * Holds serializable values for each guest; IsWaiting is derived rather than stored, and is true
 * only while the guest sits and is not eating.
 */
using UnityEngine;

[System.Serializable]
public class GuestState
{
    public int Patience;
    public float ActualPatience;
    public float TimeTillLeave;
    public float TimeWaiting;
    public float BladderSize;
    public float Bladder;
    public bool IsSitting;
    public bool IsWaiting { get { return IsSitting && !IsEating; } }
    public bool IsEating;
    public bool hasEaten;
    public bool IsLeaving = false;
}
