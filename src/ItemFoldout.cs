/*
 * Tab switcher: selecting an index shows only that panel, marks its tab image as selected and its
 * icon black, and sets the shared text. The first panel is selected on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemFoldout : MonoBehaviour
{
    public GameObject[] panels;
    public string[] text;
    public Text textUI;
    public Image[] images;
    public RawImage[] icons;
    public Color colorSelected;
    public Color colorDeselected;

    void Start()
    {
        SelectPanel(0);
    }

    public void SelectPanel(int index)
    {
        // Indices past the panels are ignored, leaving the current selection.
        if (index >= panels.Length)
            return;
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(false);
            images[i].color = colorDeselected;
            icons[i].color = Color.white;
        }
        panels[index].SetActive(true);
        images[index].color = colorSelected;
        textUI.text = text[index];
        icons[index].color = Color.black;
    }
}
