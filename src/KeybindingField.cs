/*
 * Rebinds one key. Start shows the binding stored for targetKey in PlayerPrefs, and Select
 * highlights the button and starts waiting. The next key event in OnGUI is then saved under
 * targetKey's name and ends the wait.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeybindingField : MonoBehaviour
{
    public Button button;

    public Keys targetKey;
    KeyCode keyCode;
    Image image;
    Text keyText;
    bool isWaitingForKey;


    void Start()
    {
        image = button.gameObject.GetComponent<Image>();
        keyText = button.gameObject.GetComponentInChildren<Text>();
        if (PlayerPrefs.HasKey(targetKey.ToString()))
        {
            keyText.text = PlayerPrefs.GetString(targetKey.ToString(), "-");
        }
    }

    void OnGUI()
    {
        Event e = Event.current;
        // OnGUI can run several times per frame; isWaitingForKey limits each selection to a single
        // captured key.
        if (e != null && e.isKey && e.keyCode != KeyCode.None && isWaitingForKey)
        {
            keyText.text = e.keyCode.ToString();
            keyCode = e.keyCode;
            PlayerPrefs.SetString(targetKey.ToString(), e.keyCode.ToString());
            PlayerPrefs.Save();
            Deselect();
        }
    }

    public void Select()
    {
        image.color = button.colors.highlightedColor;
        keyText.text = "-";
        isWaitingForKey = true;
    }

    public void Deselect()
    {
        image.color = Color.white;
        isWaitingForKey = false;
    }
}
