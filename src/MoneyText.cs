using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's money counter. No other script of the game writes MoneyManager.money to the
/// screen, so the level scene puts this one on its money text.
/// </summary>
public class MoneyText : MonoBehaviour
{
    public Text text;

    void Update()
    {
        text.text = ((int)MoneyManager.Instance.money).ToString() + " $";
    }
}
