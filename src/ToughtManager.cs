/*
 * Holds a thought-text list for each thought type and chooses a line from a rating.
 */
using UnityEngine;

public class ToughtManager : Singleton<ToughtManager>
{
    public string[] decorToughts;

    public string[] foodToughts;

    public string[] timeToughts;

    public string[] hygeneToughts;

    public string[] soundToughts;

    public string[] foodAfterReceive;

    //Gives a thought based on the type of the thought and the rating
    public string GetTought(ToughtType type, float rating)
    {
        // The rating is clamped to 0–1. A high rating selects near index 0 and a low one near the
        // last index. For example, with 5 texts and a rating of 0.3, (5−1)×0.7 = 2.8 rounds to
        // index 3.
        rating = Mathf.Clamp01(rating);

        switch (type)
        {
            case ToughtType.Food:
                return foodToughts[Mathf.RoundToInt((foodToughts.Length - 1) * (1 - rating))];
            case ToughtType.Decor:
                return decorToughts[Mathf.RoundToInt((decorToughts.Length - 1) * (1 - rating))];
            case ToughtType.Time:
                return timeToughts[Mathf.RoundToInt((timeToughts.Length - 1) * (1 - rating))];
            case ToughtType.Hygene:
                return hygeneToughts[Mathf.RoundToInt((hygeneToughts.Length - 1) * (1 - rating))];
            case ToughtType.Sound:
                return soundToughts[Mathf.RoundToInt((soundToughts.Length - 1) * (1 - rating))];
            case ToughtType.FoodAterReceive:
                return foodAfterReceive[Mathf.RoundToInt((foodAfterReceive.Length - 1) * (1 - rating))];
        }
        // Returned only for a type that no case handles.
        return "";
    }
}
