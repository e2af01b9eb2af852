/*
 * Returns a random first name from a fixed list of twenty, drawn with Unity's Random, so the name
 * sequence follows the seed given to Random.InitState.
 */
using UnityEngine;

/// <summary>
/// Random first names for new staff members.
/// </summary>
public static class NameGenerator
{
    private static string[] firstNames = new string[]
    {
        "Anna",
        "Bram",
        "Carla",
        "Daan",
        "Eva",
        "Finn",
        "Greta",
        "Hugo",
        "Iris",
        "Jasper",
        "Kim",
        "Lars",
        "Mila",
        "Noah",
        "Olga",
        "Pieter",
        "Roos",
        "Sem",
        "Tess",
        "Vince"
    };

    public static string GetFirstName()
    {
        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // 19.
        return firstNames[Random.Range(0, firstNames.Length)];
    }
}
