/*
 * Builds the sandbox map by enabling path fences and then placing fixed trees, flowers and
 * narcissi, two full-width path rows and random grass patches. The fences are refreshed only after
 * all of these are placed.
 */
using UnityEngine;

[CreateAssetMenu]
public class SandboxScenario : ScenarioBase
{
    public Item pathItem;

    public override void InitializeMap(ObjectPlacer placer)
    {
        // The flag is set before any paths go down, and the final UpdateFences call uses it.
        Singleton<Grid>.Instance.fenceBesidesPath = true;

        placer.PlaceTree(new Vector2Int(21, 21));
        placer.PlaceTree(new Vector2Int(8, 19));
        placer.PlaceTree(new Vector2Int(15, 10));
        placer.PlaceTree(new Vector2Int(27, 15));
        placer.PlaceTree(new Vector2Int(3, 5));
        placer.PlaceTree(new Vector2Int(20, 7));
        placer.PlaceTree(new Vector2Int(8, 11));
        placer.PlaceTree(new Vector2Int(2, 20));
        placer.PlaceTree(new Vector2Int(12, 1));
        placer.PlaceTree(new Vector2Int(27, 4));
        placer.PlaceTree(new Vector2Int(22, 14));
        placer.PlaceTree(new Vector2Int(29, 21));
        placer.PlaceFlower(new Vector2Int(12, 6));
        placer.PlaceFlower(new Vector2Int(23, 11));
        placer.PlaceFlower(new Vector2Int(26, 20));
        placer.PlaceFlower(new Vector2Int(4, 15));
        placer.PlaceNarsis(new Vector2Int(19, 4));
        placer.PlaceNarsis(new Vector2Int(22, 16));
        placer.PlaceNarsis(new Vector2Int(9, 3));

        // The two loops lay rows of 30 path tiles at y = 29 and y = 24, spanning x from 0 to 29.
        for (int i = 0; i < 30; i++)
            placer.PlaceItem(pathItem, new Vector2Int(i, 29), Quaternion.identity, 0);

        for (int i = 0; i < 30; i++)
            placer.PlaceItem(pathItem, new Vector2Int(i, 24), Quaternion.identity, 0);

        // The integer overload of Random.Range excludes its maximum, so each patch lands from 0 to
        // 29 on both axes; positions change every run and may repeat.
        for (int i = 0; i < 20; i++)
            placer.GrassPatch(new Vector2Int(Random.Range(0, 30), Random.Range(0, 30)));

        // The fences are refreshed last so they follow the paths placed above.
        Singleton<Grid>.Instance.UpdateFences();
    }
}
