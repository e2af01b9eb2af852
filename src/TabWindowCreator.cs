using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the tabbed window frame: makes one tab button per page of the content and opens the first
/// page.
/// </summary>
public class TabWindowCreator : MonoBehaviour
{
    public GameObject tabButtonPrefab;
    public Transform tabParent;

    /// <summary>
    /// window is the content put in this frame; it holds a TabWindow.
    /// </summary>
    public void Init(Transform window)
    {
        TabWindow tabWindow = window.GetComponent<TabWindow>();

        for (int i = 0; i < window.childCount; i++)
        {
            Transform page = window.GetChild(i);
            GameObject tabButton = Instantiate(tabButtonPrefab);
            // worldPositionStays false keeps the prefab's layout values under this parent.
            tabButton.transform.SetParent(tabParent, false);
            tabButton.GetComponentInChildren<Text>().text = page.GetComponent<WindowName>() != null ? page.GetComponent<WindowName>().windowName : page.gameObject.name;

            // Copied so each listener keeps its own page index.
            int index = i;
            tabButton.GetComponent<Button>().onClick.AddListener(delegate
            {
                tabWindow.OpenTab(index);
            });
        }

        tabWindow.OpenTab(0);
    }
}
