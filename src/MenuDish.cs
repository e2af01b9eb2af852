/*
 * One dish entry in the menu window: it holds the dish's current price, popularity and whether it
 * is on the menu. It reports its index to MenuWindow when clicked, and shows its close button
 * according to the on-menu flag while selected. Locked entries ignore selection until Unlock is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuDish : MonoBehaviour
{
    public DishItem dish;
    public int index;
    public bool onMenu;
    public int price;
    public float popularity;

    Button button;
    Color normalColor;

    public RawImage icon;
    public Text dishName;

    public GameObject hider;

    public GameObject edge;

    CloseButton clsButton;
    bool selected;
    bool wasSelected;

    public GameObject lockObject;
    public CloseButton closeButton;

    private void Awake()
    {
        clsButton = GetComponent<CloseButton>();
    }

    public void Init()
    {
        button = GetComponent<Button>();
        // A price of 0 is treated as unset and takes the dish's base price.
        if(price == 0)
        {
            price = dish.price;
        }
    }

    private void Start()
    {
        Deselect();
    }

    void Update()
    {
        hider.SetActive(!onMenu);

        // Tracks the selection edge, so the close button is told to shrink once, at the moment of
        // deselection.
        if (selected == true && wasSelected == false)
        {
            wasSelected = true;
        }

        if (selected == false && wasSelected == true)
        {
            wasSelected = false;
            clsButton.scaleDirction = -1;
        }

        if (selected == false)
        {
            return;
        }

        // While selected, the close button grows for dishes off the menu and shrinks for dishes on
        // it.
        clsButton.scaleDirction = onMenu ? -1 : 1;

    }



    public void Select()
    {
        if (lockObject.activeInHierarchy)
        {
            return;
        }
        // MenuWindow.Select deselects every entry, including this one, so the edge and flag must
        // be set after this call.
        MenuWindow.Instance.Select(index);

        edge.SetActive(true);
        selected = true;
    }

    public void Deselect()
    {
        edge.SetActive(false);
        selected = false;
    }


    public void Unlock()
    {
        lockObject.SetActive(false);
        closeButton.enabled = true;
    }

}
