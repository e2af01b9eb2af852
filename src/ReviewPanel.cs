/*
 * Writes guest reviews from a GuestHappiness snapshot into a fixed set of Review entries, reusing
 * them in rotation with the newest moved to the top. PostNewReview first throttles posting, then
 * composes a general sentence from a randomly chosen ReviewTextContainer. It adds positive and
 * negative remarks picked by GetRemarks from five happiness categories, and finally signals
 * newReviewMessage. Reviewer names come from the fixed list and are cycled in order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReviewPanel : MonoBehaviour
{
    private string[] names = new string[]
    {
        "Lavenia",
        "Laticia",
        "Morris",
        "Quincy",
        "Tatiana",
        "Synthia",
        "Brent",
        "Jani",
        "Alyse",
        "Elizebeth",
        "Jackson",
        "Russ",
        "Kattie",
        "Georgann",
        "Chassidy",
        "Lauralee",
        "Doug",
        "Larae",
        "Courtney",
        "Yevette",
        "Thu",
        "Gil",
        "Tina",
        "Mose",
        "Mckenzie",
        "Raguel",
        "Demarcus",
        "Tamisha",
        "Floy",
        "Carli"

    };

    public enum RemarkType { Negative, Positive };
    /// <summary>
    /// The next Review entry to overwrite; it wraps to 0 past the last one.
    /// </summary>
    private int index;
    public Review[] reviews;

    public ReviewTextContainer[] reviewTexts;

    float t;
    float lastReviewTime;

    public GameObject noReviews;

    float lastHappiness;

    int nameIndex;
    public NewReviewMessage newReviewMessage;
    public void PostNewReview(GuestHappiness happiness)
    {
        // The empty-state object is hidden even when this review is then throttled.
        noReviews.SetActive(false);

        // Example: the last review was at 100 s with happiness 0.50. A call at 150 s with 0.60 is
        // skipped, since 50 s < 120 s and the change 0.10 < 0.2. A call with 0.75 at 150 s, or any
        // value at 220 s, is posted.
        if (Time.time - lastReviewTime < 120 && Mathf.Abs((float)happiness.GeneralHappiness - lastHappiness) < 0.2f)
        {
            return;
        }
        lastHappiness = (float)happiness.GeneralHappiness;
        if (index > reviews.Length - 1)
        {
            index = 0;
        }

        string reviewText = "";

        reviewText += (reviewTexts[Random.Range(0, reviewTexts.Length)].GetReviewText(ReviewTextType.General, (float)happiness.GeneralHappiness));
        reviewText += ".";

        bool remarksWasPositive = false;
        // Positive remarks are added only when general happiness is above 0.5.
        if ((float)happiness.GeneralHappiness > 0.5f)
        {
            reviewText += " ";
            reviewText += GetRemarks(happiness, reviewTexts[Random.Range(0, reviewTexts.Length)], RemarkType.Positive);
            remarksWasPositive = true;
        }

        string remarksNegative = GetRemarks(happiness, reviewTexts[Random.Range(0, reviewTexts.Length)], RemarkType.Negative);
        // From 0.4 up, a negative remark is joined as a contrast, lowercased to continue the
        // sentence: ", but" after a positive remark, otherwise " But". Below 0.4 it follows a
        // plain space. Example: general 0.45 and the remark "Too dirty" give "<general>. But too
        // dirty".
        if ((float)happiness.GeneralHappiness >= 0.4f && remarksNegative != "")
        {
            if (remarksWasPositive)
            {
                reviewText += ", ";
                reviewText += "but ";
            }
            else
            {
                reviewText += " ";
                reviewText += "But ";
            }
            remarksNegative = remarksNegative.ToLower();
        } else
        {
            reviewText += " ";
        }

        reviewText += remarksNegative;

        reviews[index].gameObject.SetActive(true);

        if (nameIndex > names.Length - 1)
        {
            nameIndex = 0;
        }

        reviews[index].SetReviews(reviewText, (float)happiness.GeneralHappiness, names[nameIndex]);

        // Moving the entry to first sibling places the newest review at the top of the layout.
        reviews[index].transform.SetAsFirstSibling();
        index++;
        nameIndex++;
        lastReviewTime = Time.time;

        newReviewMessage.Post();
    }

    string GetRemarks(GuestHappiness happiness, ReviewTextContainer reviewTextContainer, RemarkType remarkType)
    {
        // Each category pairs its happiness value with the text chosen for that value.
        ToughtMessage[] toughtMessages = new ToughtMessage[5]
        {
                new ToughtMessage(happiness.Decor.Value, reviewTextContainer.GetReviewText(ReviewTextType.Decor, (float)happiness.Decor)),
                new ToughtMessage(happiness.Hygene.Value, reviewTextContainer.GetReviewText(ReviewTextType.Hygiene, (float)happiness.Hygene)),
                new ToughtMessage(happiness.WaitingHappyness.Value, reviewTextContainer.GetReviewText(ReviewTextType.WaitingTime, (float)happiness.WaitingHappyness)),
                new ToughtMessage(happiness.MenuChoice.Value, reviewTextContainer.GetReviewText(ReviewTextType.Menu, (float)happiness.MenuChoice)),
                new ToughtMessage(happiness.Bladder.Value, reviewTextContainer.GetReviewText(ReviewTextType.Bladder, (float)happiness.Bladder))
        };

        if (remarkType == RemarkType.Negative)
        {
            List<string> possibleValues = new List<string>();

            for (int i = 0; i < toughtMessages.Length; i++)
            {
                // Negative picks from categories below 0.6 and positive from those above 0.7, so
                // values from 0.6 to 0.7 never produce a remark. An empty candidate list yields
                // "".
                if (toughtMessages[i].happinessValue < 0.6f)
                {
                    possibleValues.Add(toughtMessages[i].message);
                }
            }

            if (possibleValues.Count > 0)
            {
                return possibleValues[Random.Range(0, possibleValues.Count)];
            }
        }
        else
        {
            List<string> possibleValues = new List<string>();

            for (int i = 0; i < toughtMessages.Length; i++)
            {
                if (toughtMessages[i].happinessValue > 0.7f)
                {
                    possibleValues.Add(toughtMessages[i].message);
                }
            }

            if (possibleValues.Count > 0)
            {
                return possibleValues[Random.Range(0, possibleValues.Count)];
            }
        }

        return "";
    }
}
