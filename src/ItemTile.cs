/*
 * Shop tile for one placeable item. On start it fills name, cost and image from the item, scales
 * the image by its multiplier, and caches the object placer from the grid. Each frame the cost
 * turns red when money is short. Selecting hands the item to the placer unless the lock object is
 * showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTile : MonoBehaviour
{
    public Item item;
    public Text cost;
    public Text title;
    public RawImage image;
    ObjectPlacer placer;
    MoneyManager moneyManager;
    public Color red;
    public GameObject lockObject;

    void Start()
    {
        GetComponent<RectTransform>().localScale = Vector3.one;
        title.text = item.itemName == "" ? item.name.ToString() : item.itemName;
        cost.text = item.cost.ToString();
        image.texture = item.image;
        image.GetComponent<RectTransform>().sizeDelta *= item.imageSizeMultiplier;
        placer = Grid.Instance.gameObject.GetComponent<ObjectPlacer>();
        moneyManager = MoneyManager.Instance;
    }

    void Update()
    {
        if (moneyManager.money < item.cost)
        {
            cost.color = red;
        }
        else
        {
            cost.color = Color.black;
        }
    }

    public void SelectItem()
    {
        if(!lockObject.activeInHierarchy)
            placer.SelectItem(item);
    }

    public void SetLock(bool value)
    {
        lockObject.SetActive(value);
    }
}
