using UnityEngine;

/// <summary>
/// The player's progress; maxProfit decides what is unlocked (RecordOptions.UnlockAll sets it to
/// 1000 to unlock everything).
/// </summary>
[CreateAssetMenu]
public class Progression : ScriptableObject
{
    public int maxProfit;
}
