using UnityEngine;

/// <summary>
/// Review sentences for each review text type. Each array is ordered from the best rating to the
/// worst, as in ToughtManager.
/// </summary>
[CreateAssetMenu]
public class ReviewTextContainer : ScriptableObject
{
    public string[] generalTexts;
    public string[] decorTexts;
    public string[] hygieneTexts;
    public string[] waitingTimeTexts;
    public string[] menuTexts;
    public string[] bladderTexts;

    /// <summary>
    /// A rating of 1 picks the first text and 0 the last; with 5 texts a rating of 0.6 gives
    /// round(4 * 0.4) = 2.
    /// </summary>
    public string GetReviewText(ReviewTextType type, float rating)
    {
        string[] texts = GetTexts(type);
        rating = Mathf.Clamp01(rating);
        return texts[Mathf.RoundToInt((texts.Length - 1) * (1 - rating))];
    }

    private string[] GetTexts(ReviewTextType type)
    {
        switch (type)
        {
            case ReviewTextType.Decor:
                return decorTexts;
            case ReviewTextType.Hygiene:
                return hygieneTexts;
            case ReviewTextType.WaitingTime:
                return waitingTimeTexts;
            case ReviewTextType.Menu:
                return menuTexts;
            case ReviewTextType.Bladder:
                return bladderTexts;
            default:
                return generalTexts;
        }
    }
}
