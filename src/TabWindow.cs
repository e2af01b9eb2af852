using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Content of a tabbed window: each child is one page and one page shows at a time. The window's
/// header shows the open page's name.
/// </summary>
public class TabWindow : MonoBehaviour
{
    /// <summary>
    /// The header of the window frame; Window.UpdateName sets it.
    /// </summary>
    public Text headerText;

    /// <summary>
    /// The page name is taken as Window.UpdateName takes the window name: a WindowName on the
    /// page, else the page's object name.
    /// </summary>
    public void OpenTab(int index)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == index);
        }

        Transform page = transform.GetChild(index);
        headerText.text = page.GetComponent<WindowName>() != null ? page.GetComponent<WindowName>().windowName : page.gameObject.name;
    }
}
