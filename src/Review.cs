using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One posted review in the review panel: the text, the reviewer's name and a star rating.
/// </summary>
public class Review : MonoBehaviour
{
    public Text reviewText;
    public Text nameText;
    /// <summary>
    /// Filled star image: a rating of 1 fills all five stars, 0.5 two and a half.
    /// </summary>
    public Image stars;

    public void SetReviews(string text, float rating, string name)
    {
        reviewText.text = text;
        nameText.text = name;
        stars.fillAmount = Mathf.Clamp01(rating);
    }
}
