/*
 * Menu editing window. Awake builds one MenuDish button per DishItem and numbers them. Select
 * fills the detail panel for one button and remembers it as current. Update marks the missing
 * ingredients, equipment and utilities of the current dish each frame and enables or disables the
 * add button. The price buttons move the current price within 0 to twice the base price and
 * refresh popularity. AddToMenu toggles membership through Menu and then recomputes overall
 * popularity.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuWindow : Singleton<MenuWindow>
{
    public DishItem[] dishItems;
    DishItem[] allItems;
    public MenuDish[] dishes;

    public GameObject dishButton;
    public Transform content;

    public RectTransform Ingredients, Equipment;
    public SlotArray IngredientSlots, EquipmentSlots, OtherSlots;
    public AddToMenuButton addToMenuButton;

    public Text buttonText, price, DishName;
    public Image popularity;
    public RawImage icon;


    public Transform menuTransform, recipesTransform;

    public GameObject friesButton;

    public Texture2D[] uttilities;

    public int currentSelected { get; private set; }

    public GameObject hider;
    protected override void Awake()
    {
        base.Awake();
        // Buttons are built from this copied array; the DishItem assets themselves are shared
        // references.
        allItems = new DishItem[dishItems.Length];
        System.Array.Copy(dishItems, allItems, dishItems.Length);

        InitializeMenu();
    }

    void InitializeMenu()
    {
        dishes = new MenuDish[allItems.Length];
        for (int i = 0; i < allItems.Length; i++)
        {
            MenuDish button = CreateDishButton(allItems[i]);
            dishes[i] = button;
            // The fries, beer and wine buttons are kept for other code to reach directly.
            if (button.dish.dish == Dish.Fries)
            {
                friesButton = button.gameObject;
            }
            if (allItems[i].dish == Dish.Beer)
            {
                Menu.Instance.beer = button;
            }
            if (allItems[i].dish == Dish.Wine)
            {
                Menu.Instance.wine = button;
            }
        }

        for (int i = 0; i < dishes.Length; i++)
        {
            // The index lets MenuDish.Select report its position back to Select. Init fills in the
            // default price.
            dishes[i].index = i;
            dishes[i].Init();
        }
    }

    public void UnlockDish(Dish dish)
    {
        for (int i = 0; i < dishes.Length; i++)
        {
            if (dishes[i].dish.dish == dish)
            {
                dishes[i].Unlock();
            }
        }
    }

    void Start()
    {
        hider.SetActive(true);
        // Counts every button, locked ones included.
        Menu.Instance.TotalAmountOfDishes = dishes.Length;
    }

    /// <summary>
    /// Runs each frame to outline missing requirements for the selected dish. The button's
    /// requirementsMet is set to the inverse of somethingMissing.
    /// </summary>
    private void Update()
    {
        // currentSelected starts at 0, so this needs at least one dish.
        var selectedDish = dishes[currentSelected];
        bool somethingMissing = false;
        for (int i = 0; i < selectedDish.dish.ingredients.Length; i++)
        {
            // An ingredient with a zero count in storage gets its slot border and blocks adding.
            bool noItem = StorageManager.Instance.ingredientInventory[selectedDish.dish.ingredients[i]] == 0;
            IngredientSlots.SetBoderActive(i, noItem);
            if (noItem)
            {
                somethingMissing = true;
            }
        }

        for (int i = 0; i < selectedDish.dish.equipment.Length; i++)
        {
            bool noItem = !ObjectManager.Instance.ItemIsPresent(selectedDish.dish.equipment[i]);
            EquipmentSlots.SetBoderActive(i, noItem);

            if (noItem)
            {
                somethingMissing = true;
            }
        }

        for (int i = 0; i < selectedDish.dish.utillitys.Length; i++)
        {
            // The border is cleared first, then lit only when storage has none of the required
            // glasses, plates, pans or wine glasses. Any other utility type never counts as
            // missing.
            OtherSlots.SetBoderActive(i, false);
            bool noGlass = selectedDish.dish.utillitys[i] == UtillityType.Glass && StorageManager.Instance.glassAmount == 0;
            bool noPlates = selectedDish.dish.utillitys[i] == UtillityType.Plate && StorageManager.Instance.plateAmount == 0;
            bool noPans = selectedDish.dish.utillitys[i] == UtillityType.Pan && StorageManager.Instance.pans.Count == 0;
            bool noWineGlasses = selectedDish.dish.utillitys[i] == UtillityType.WineGlass && StorageManager.Instance.wineGlasses.Count == 0;

            OtherSlots.SetBoderActive(i, noGlass || noPlates || noPans || noWineGlasses);
            if (noGlass || noPlates || noPans || noWineGlasses)
            {
                somethingMissing = true;
            }
        }

        addToMenuButton.requirementsMet = !somethingMissing;

        // The button offers adding when the dish is off the menu and removing when it is on it.
        addToMenuButton.Add = !dishes[currentSelected].onMenu;
    }

    public void Select(int index)
    {
        hider.SetActive(false);
        for (int i = 0; i < dishes.Length; i++)
        {
            dishes[i].Deselect();
        }

        // All three slot arrays are reset, then filled by index from the new dish.
        IngredientSlots.ResetSlotArray();
        EquipmentSlots.ResetSlotArray();
        OtherSlots.ResetSlotArray();

        currentSelected = index;

        price.text = dishes[index].price.ToString();
        // The button label names the opposite of the current on-menu state.
        if (dishes[index].onMenu)
        {
            buttonText.text = "移出菜单";
        }
        else
        {
            buttonText.text = "添加至菜单";
        }

        //Ingredients

        for (int i = 0; i < dishes[index].dish.ingredientsImages.Length; i++)
        {
            IngredientSlots.SetImage(i, dishes[index].dish.ingredientsImages[i]);
        }



        //Equipment

        for (int i = 0; i < dishes[index].dish.equipment.Length; i++)
        {
            EquipmentSlots.SetImage(i, dishes[index].dish.equipment[i].image);
        }

        //Other

        for (int i = 0; i < dishes[index].dish.utillitys.Length; i++)
        {
            // The utilities textures are indexed by the enum's integer value, so their order must
            // follow UtillityType.
            OtherSlots.SetImage(i, uttilities[(int)dishes[index].dish.utillitys[i]]);
        }

        DishName.text = dishes[index].dish.name;
        icon.texture = dishItems[index].icon;
    }

    public void AddPrice()
    {
        // Caps the price at twice the base price: with a base of 10, the price stops at 20 and
        // shows a hint instead.
        if (dishes[currentSelected].price + 1 > dishes[currentSelected].dish.price * 2)
        {
            PlacementHints.Instance.SetText("已达最大");
            return;
        }

        dishes[currentSelected].price += 1;

        price.text = dishes[currentSelected].price.ToString();
        dishes[currentSelected].popularity = CalculateDishPopularity(dishes[currentSelected].dish.price, dishes[currentSelected].price, dishes[currentSelected]);

        Menu.Instance.CalculateGeneralPopularity();
    }

    public void RemovePrice()
    {
        // The price never goes below 0.
        if (dishes[currentSelected].price <= 0)
        {
            return;
        }

        dishes[currentSelected].price -= 1;
        price.text = dishes[currentSelected].price.ToString();
        dishes[currentSelected].popularity = CalculateDishPopularity(dishes[currentSelected].dish.price, dishes[currentSelected].price, dishes[currentSelected]);

        Menu.Instance.CalculateGeneralPopularity();
    }

    public void AddToMenu()
    {
        Transform targetParent = dishes[currentSelected].transform;
        // The label and Menu are updated from the old flag before it is flipped below; popularity
        // is recomputed after the flip.
        if (dishes[currentSelected].onMenu)
        {
            buttonText.text = "添加至菜单";

            Menu.Instance.RemoveDishFromMenu(dishes[currentSelected]);
        }

        else
        {
            buttonText.text = "移出菜单";
            Menu.Instance.AddDishToMenu(dishes[currentSelected]);
        }

        dishes[currentSelected].onMenu = !dishes[currentSelected].onMenu;
        Menu.Instance.CalculateGeneralPopularity();
    }

    MenuDish CreateDishButton(DishItem item)
    {
        GameObject newButton = Instantiate(dishButton);
        newButton.transform.SetParent(content, false);
        newButton.transform.localScale = Vector3.one;
        MenuDish menuDish = newButton.GetComponent<MenuDish>();
        menuDish.dish = item;
        menuDish.icon.texture = item.icon;

        menuDish.dishName.text = item.name;
        menuDish.price = item.price;
        

        return menuDish;
    }

    public void RemoveDishButton(Dish dish)
    {
        for (int i = 0; i < dishes.Length; i++)
        {
            if (dishes[i].dish.dish == dish)
            {
                dishes[i].gameObject.SetActive(false);
            }
        }
    }

    public void ResetMenuButtons()
    {
        for (int i = 0; i < dishes.Length; i++)
        {
            dishes[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Maps the price ratio onto 1.4 down to -0.4, with the ratio halved as the lerp factor. At the
    /// base price the factor is 0.5, giving 0.5. Free gives 1.4, double the base gives -0.4, and
    /// Lerp clamps anything beyond.
    /// </summary>
    public float CalculateDishPopularity(float basePrice, float currentPrice, MenuDish dish)
    {
        return Mathf.Lerp(1.4f, -0.4f, (currentPrice / basePrice) * 0.5f);
    }

    public void NotifyAnimation()
    {
        IngredientSlots.Notify();
        EquipmentSlots.Notify();
        OtherSlots.Notify();
    }
    
}
