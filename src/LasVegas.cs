/*
 * Scenario asset that enables fences beside paths and replaces the challenge list with a debt goal
 * followed by two profit goals.
 */
using UnityEngine;

[CreateAssetMenu]
public class LasVegas : ScenarioBase
{
    public Item pathItem;

    public override void InitializeMap(ObjectPlacer placer)
    {
        Singleton<Grid>.Instance.fenceBesidesPath = true;
        // The refresh has to come after the flag is set for it to take effect.
        Singleton<Grid>.Instance.UpdateFences();
    }

    public override void InitializeOther()
    {
        challanges.Clear();
        challanges.Add(new GetOutOfDebt());
        challanges.Add(new MakeMoney(500));
        challanges.Add(new MakeMoney(800));
    }
}
