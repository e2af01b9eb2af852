/*
 * Builds every window under the level's window manager in code. Each Build method creates the
 * window's objects through the shared UI, Label, Btn, Img, Raw, Tgl and UIWith helpers, adds the
 * window's component and fills its fields. It then wires buttons to that component or to the
 * level's shared managers: storage, waiters, research, happiness and the escape menu. BuildWindows
 * calls the builders in a fixed order, stores the results in the partial class's static fields,
 * and finally hands three window arrays to windowManager. Several builders also write shared
 * fields that later steps read: escapeMenu, optionsWindow, itemPages, potatoAdd and plateAdd.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The windows of the level's window manager (Canvas/Windows): the shop, the menu, ingredient and
/// crockery orders, staff, research, income, reviews, guest-count levels, painting, the escape menu
/// with its save and quit dialogs, options, the debug panel and the mafia notice.
/// </summary>
public static partial class LevelScene
{
    /// <summary>
    /// Order matters here. BuildEscapeMenu sets escapeMenu, whose SaveDialog and QuitWindow are
    /// read when centerOpeningWindows is filled at the end. Every window named in the three arrays
    /// must already be built by then, or the arrays hold nulls.
    /// </summary>
    static void BuildWindows(Transform windows)
    {
        itemsWindow = BuildItemWindow(windows);
        menuWindowObject = BuildMenuWindow(windows);
        ingredientsWindow = BuildIngredientsWindow(windows);
        crockeryWindow = BuildCrockeryWindow(windows);

        staffWindow = UI(windows, "Staff");
        // The staff window is built inline rather than by a builder. waiters keeps a reference to
        // it, and the Hire button calls waiters.BuyWaiter directly, with no window component in
        // between.
        waiters.staffWindow = staffWindow;
        hireButton = Btn(staffWindow.transform, "Hire", waiters.BuyWaiter).gameObject;
        // The staff window shows a single ItemTile for assets.waiterItem. The shop never gets that
        // tile, because BuildItemWindow seeds its shown set with the same item.
        Tile(staffWindow.transform, assets.waiterItem);

        researchWindow = BuildResearchWindow(windows);
        incomeWindow = BuildIncomeWindow(windows);
        reviewsWindow = BuildReviewsWindow(windows);
        goalsWindow = BuildGoalsWindow(windows);

        paintWindow = UI(windows, "Paint");
        // Paint is a TabWindow with two PainterButtonParent pages, Floor then Wall. Each page is
        // filled from its own paint array.
        paintWindow.AddComponent<TabWindow>();
        PaintPage(paintWindow.transform, "Floor", PaintType.Floor, assets.floorPaints);
        PaintPage(paintWindow.transform, "Wall", PaintType.Wall, assets.wallPaints);

        GameObject escape = BuildEscapeMenu(windows);
        GameObject options = BuildOptions(windows);
        GameObject record = BuildRecordOptions(windows);

        GameObject mafia = UI(windows, "MafiaGuy");
        mafia.AddComponent<MafiaGuyWindow>();
        // The mafia window gets only its component and a Text label that starts empty.
        Label(mafia.transform, "Text", "");

        // goalsWindow appears both here and in managementGroup. The shop and paint windows alone
        // form itemGroup.
        windowManager.centerOpeningWindows = new[] { escape, escapeMenu.SaveDialog, escapeMenu.QuitWindow, options, record, mafia, goalsWindow };
        windowManager.itemGroup = new[] { itemsWindow, paintWindow };
        windowManager.managementGroup = new[] { menuWindowObject, ingredientsWindow, crockeryWindow, staffWindow, researchWindow, incomeWindow, reviewsWindow, goalsWindow };
    }

    /// <summary>
    /// The shop (ItemWindow, a TabWindow): one page per tab, an ItemTile per item. The tutorial
    /// counts on the order: page 0 tile 8 the bar counter and 9 the bar stool, page 1 tile 1 the
    /// dishwasher and 4 the shelf, page 2 tile 3 the decoration; other items follow on page 2.
    /// </summary>
    static GameObject BuildItemWindow(Transform windows)
    {
        GameObject window = UI(windows, "Items");
        window.AddComponent<ItemWindow>();
        window.AddComponent<TabWindow>();
        // The tiles follow array order, so inserting, removing or reordering an item shifts the
        // indices the tutorial relies on. For example, barCounter is index 8 of page 0 only
        // because eight items come before it.
        Item[][] pages = {
            new[] { assets.table, assets.chair, assets.toilet, assets.sink, assets.slotMachine, assets.stairs, assets.desk, assets.beerTap, assets.barCounter, assets.barStool, assets.ratTrap },
            new[] { assets.cabinet, assets.dishwasher, assets.cuttingBoard, assets.stove, assets.shelf, assets.fridge, assets.deepFryer, assets.oven, assets.doughMixer },
            new[] { assets.wallDecoration, assets.windowDecoration, assets.pathItem, assets.plant },
        };
        string[] names = { "Restaurant", "Kitchen", "Decor" };
        // Seeded with waiterItem so the leftover pass below never puts the staff tile into the
        // shop.
        HashSet<Item> shown = new HashSet<Item> { assets.waiterItem };
        // itemPages is a shared static. The leftover pass appends to index 2, so pages and names
        // must keep at least three entries in the same order.
        itemPages = new Transform[pages.Length];
        for (int p = 0; p < pages.Length; p++)
        {
            itemPages[p] = UI(window.transform, names[p]).transform;
            // Each page gets a WindowName carrying its tab name, the same string as its GameObject
            // name.
            itemPages[p].gameObject.AddComponent<WindowName>().windowName = names[p];
            foreach (Item item in pages[p])
            {
                Tile(itemPages[p], item);
                // Add's result is ignored inside the pages, so an item listed twice there would
                // get two tiles.
                shown.Add(item);
            }
        }
        // Any item in assets.items that is not placed above is appended to the Decor page, in
        // assets.items order. HashSet.Add returns false for an item already seen, so no item is
        // tiled twice. For example, an item that only assets.items lists becomes Decor tile 4 or
        // later, after plant.
        foreach (Item item in assets.items)
        {
            if (shown.Add(item))
                Tile(itemPages[2], item);
        }
        return window;
    }

    /// <summary>
    /// Builds one ItemTile on a GameObject named after the item, with an Image, Title, Cost, Image
    /// and Lock children, and a Button whose click calls tile.SelectItem. The shop pages and the
    /// staff window share it. Of the tile's colours, only red is set here.
    /// </summary>
    static ItemTile Tile(Transform parent, Item item)
    {
        GameObject go = UI(parent, item.name);
        go.AddComponent<Image>();
        ItemTile tile = go.AddComponent<ItemTile>();
        tile.item = item;
        tile.title = Label(go.transform, "Title", "");
        tile.cost = Label(go.transform, "Cost", "");
        tile.image = Raw(go.transform, "Image");
        tile.lockObject = UI(go.transform, "Lock", false);
        tile.red = Color.red;
        go.AddComponent<Button>().onClick.AddListener(tile.SelectItem);
        return tile;
    }

    /// <summary>
    /// Builds the dish menu. MenuWindow gets the dish list and button prefab, plus a Recipe panel
    /// with name, icon, popularity, price and price buttons. It also gets three slot arrays sized
    /// to the largest dish and an AddToMenuButton that shares MenuWindow's hider.
    /// </summary>
    static GameObject BuildMenuWindow(Transform windows)
    {
        GameObject window = UI(windows, "Menu");
        MenuWindow menuWindow = window.AddComponent<MenuWindow>();
        menu.menuWindow = menuWindow;
        menuWindow.dishItems = assets.dishItems;
        menuWindow.dishButton = dishButtonPrefab;
        menuWindow.content = UI(window.transform, "Dishes").transform;
        // Four utility textures, loaded by name in this fixed order.
        menuWindow.uttilities = new[] { GameAssets.Tex("Glass"), GameAssets.Tex("Plate"), GameAssets.Tex("Pan"), GameAssets.Tex("WineGlass") };

        // One slot per ingredient, equipment and utility of the dish that has the most.
        int ingredients = 1, equipment = 1, utilities = 1;
        // All three counts start at 1, so each SlotArray gets at least one slot even when
        // assets.dishItems is empty.
        foreach (DishItem dish in assets.dishItems)
        {
            // The larger of the two ingredient arrays wins. For example, a dish with 3 ingredients
            // and 4 ingredient images raises ingredients to 4.
            ingredients = Mathf.Max(ingredients, Mathf.Max(dish.ingredients.Length, dish.ingredientsImages.Length));
            equipment = Mathf.Max(equipment, dish.equipment.Length);
            utilities = Mathf.Max(utilities, dish.utillitys.Length);
        }

        Transform recipe = UI(window.transform, "Recipe").transform;
        menuWindow.DishName = Label(recipe, "DishName", "");
        menuWindow.icon = Raw(recipe, "Icon");
        menuWindow.popularity = Img(recipe, "Popularity");
        menuWindow.price = Label(recipe, "Price", "");
        Btn(recipe, "PriceUp", menuWindow.AddPrice);
        Btn(recipe, "PriceDown", menuWindow.RemovePrice);
        menuWindow.IngredientSlots = Slots(recipe, "Ingredients", ingredients);
        menuWindow.EquipmentSlots = Slots(recipe, "Equipment", equipment);
        menuWindow.OtherSlots = Slots(recipe, "Other", utilities);
        // These are the transforms of the same slot arrays, taken with an explicit cast that
        // throws InvalidCastException if a transform is not a RectTransform.
        menuWindow.Ingredients = (RectTransform)menuWindow.IngredientSlots.transform;
        menuWindow.Equipment = (RectTransform)menuWindow.EquipmentSlots.transform;

        menuWindow.hider = UI(window.transform, "Hider");
        // The button is created with no listener, so AddToMenuButton can be added first and its
        // Press wired just after.
        Button add = Btn(recipe, "AddToMenu", null);
        AddToMenuButton addToMenu = add.gameObject.AddComponent<AddToMenuButton>();
        add.onClick.AddListener(addToMenu.Press);
        addToMenu.hider = menuWindow.hider;
        // Passing true lets the search find the button's Text even if that child is inactive.
        addToMenu.text = add.GetComponentInChildren<Text>(true);
        addToMenu.text.text = "添加至菜单";
        addToMenu.image = add.GetComponent<Image>();
        // normal and white are both white. The text is black on normal and green, and white on
        // red.
        addToMenu.normal = Color.white;
        addToMenu.white = Color.white;
        addToMenu.red = Color.red;
        addToMenu.green = Color.green;
        addToMenu.normalTextColor = Color.black;
        addToMenu.redTextColor = Color.white;
        addToMenu.greenTextColor = Color.black;
        menuWindow.addToMenuButton = addToMenu;
        menuWindow.buttonText = addToMenu.text;
        return window;
    }

    /// <summary>
    /// Creates count MenuSlots named Slot0 up to Slot(count-1) under one SlotArray, so menuSlots[i]
    /// is the child named Sloti. A count of 0 would give an empty array, but BuildMenuWindow never
    /// passes 0.
    /// </summary>
    static SlotArray Slots(Transform parent, string name, int count)
    {
        SlotArray slots = UI(parent, name).AddComponent<SlotArray>();
        slots.menuSlots = new MenuSlot[count];
        for (int i = 0; i < count; i++)
        {
            MenuSlot slot = UI(slots.transform, "Slot" + i).AddComponent<MenuSlot>();
            slot.border = UI(slot.transform, "Border", false);
            slot.image = Raw(slot.transform, "Image");
            slots.menuSlots[i] = slot;
        }
        return slots;
    }

    /// <summary>
    /// The ingredient order panel: per IngredientType a card (IngredientButton with its FlipCard:
    /// the front with Add and Remove, the back with the capacity), the order list, and the repeat
    /// switch.
    /// </summary>
    static GameObject BuildIngredientsWindow(Transform windows)
    {
        GameObject window = UI(windows, "Ingredients");
        Transform shop = UI(window.transform, "Shop").transform;
        Transform order = UI(window.transform, "Order").transform;
        // The loop casts 0 to 5 to IngredientType without checking. If the enum had fewer values,
        // the extra cards would be named by their bare numbers.
        for (int i = 0; i < 6; i++)
        {
            IngredientType type = (IngredientType)i;
            GameObject card = UI(shop, type.ToString());
            IngredientButton button = card.AddComponent<IngredientButton>();
            // FlipCard is fetched, not added. If adding IngredientButton did not bring one, flip
            // is null and the next assignment throws NullReferenceException.
            FlipCard flip = card.GetComponent<FlipCard>();
            button.type = type;
            flip.side1 = UI(card.transform, "Front");
            // The back side is created with false as its third argument. The capacity label sits
            // on it and is shared with the button as flipcardText.
            flip.side2 = UI(card.transform, "Back", false);
            flip.text = Label(flip.side2.transform, "Capacity", "");
            button.flipcardText = flip.text;
            Label(flip.side1.transform, "Name", type.ToString());
            button.text = Label(flip.side1.transform, "Count", "0");
            Button add = Btn(flip.side1.transform, "Add", button.Add);
            button.AddButton = add.GetComponent<Image>();
            Btn(flip.side1.transform, "Remove", button.Remove);
            // Each card also owns a row in the Order list, named after the same type.
            button.ingredientsObject = UI(order, type.ToString()).transform;
            Label(button.ingredientsObject, "Text", type.ToString());
            // potatoAdd keeps the potato card's Add button in a shared field.
            if (type == IngredientType.Patatoes)
                potatoAdd = add.gameObject;
        }
        // StorageManager.repeat has no setter method; the switch flips the field.
        repeatButton = Btn(window.transform, "Repeat", () => storage.repeat = !storage.repeat).gameObject;
        return window;
    }

    /// <summary>Crockery and utilities: Add/Remove per UtillityType (StorageManager.AddUtillity).</summary>
    static GameObject BuildCrockeryWindow(Transform windows)
    {
        GameObject window = UI(windows, "Crockery");
        // Four rows, one per UtillityType value 0 to 3, passed as plain ints to AddUtillity and
        // RemoveUtillity.
        for (int i = 0; i < 4; i++)
        {
            // A fresh copy on each pass is needed because a for loop shares one i across all
            // passes. Without the copy, every lambda would see 4 once the loop ends.
            int type = i;
            Transform row = UI(window.transform, ((UtillityType)i).ToString()).transform;
            Button add = Btn(row, "Add", () => storage.AddUtillity(type));
            Btn(row, "Remove", () => storage.RemoveUtillity(type));
            // plateAdd keeps the Plate row's Add button in a shared field.
            if ((UtillityType)i == UtillityType.Plate)
                plateAdd = add.gameObject;
        }
        return window;
    }

    /// <summary>
    /// Builds a three-node research tree. Basics costs 0 and is firstReseach, while Kitchen and
    /// Decor cost 100 each and have Basics as their only parent. restaurant.research points at this
    /// window.
    /// </summary>
    static GameObject BuildResearchWindow(Transform windows)
    {
        GameObject window = UI(windows, "Research");
        ResearchWindow research = window.AddComponent<ResearchWindow>();
        restaurant.research = research;
        ResearchButton basics = ResearchEntry(window.transform, "Basics", 0);
        ResearchEntry(window.transform, "Kitchen", 100).parents = new[] { basics };
        ResearchEntry(window.transform, "Decor", 100).parents = new[] { basics };
        research.firstReseach = basics;
        research.price = Label(window.transform, "Price", "");
        // The Research button wraps research.Research in a lambda.
        Btn(window.transform, "Research", () => research.Research());
        return window;
    }

    /// <summary>
    /// Makes one research node: a Button whose click calls ResearchButton.Select. Its selected
    /// colour is (1, 0.9, 0.3, 1) and its deselected colour white. It also gets a Researched mark
    /// created with false.
    /// </summary>
    static ResearchButton ResearchEntry(Transform parent, string name, int price)
    {
        Button button = Btn(parent, name, null);
        ResearchButton entry = button.gameObject.AddComponent<ResearchButton>();
        button.onClick.AddListener(entry.Select);
        entry.price = price;
        entry.image = button.GetComponent<Image>();
        entry.colorSelected = new Color(1, 0.9f, 0.3f, 1);
        entry.colorDeselected = Color.white;
        entry.researchedMark = UI(button.transform, "Researched", false);
        return entry;
    }

    /// <summary>
    /// Fills IncomePanel with one IncomeRow per dish field, nine in all, each labelled with the
    /// same name. The TotalAmount and TotalIncome labels start at "0".
    /// </summary>
    static GameObject BuildIncomeWindow(Transform windows)
    {
        GameObject window = UI(windows, "Income");
        IncomePanel income = window.AddComponent<IncomePanel>();
        income.Fries = IncomeLine(window.transform, "Fries");
        income.Bread = IncomeLine(window.transform, "Bread");
        income.Pizza = IncomeLine(window.transform, "Pizza");
        income.Nuggets = IncomeLine(window.transform, "Nuggets");
        income.Steak = IncomeLine(window.transform, "Steak");
        income.Burger = IncomeLine(window.transform, "Burger");
        income.Wine = IncomeLine(window.transform, "Wine");
        income.Soup = IncomeLine(window.transform, "Soup");
        income.Chicken = IncomeLine(window.transform, "Chicken");
        income.totalamount = Label(window.transform, "TotalAmount", "0");
        income.totalIncome = Label(window.transform, "TotalIncome", "0");
        return window;
    }

    /// <summary>
    /// Each row shows its name, then amount, price and total labels starting at "0", and a Hider
    /// child created without a third argument.
    /// </summary>
    static IncomeRow IncomeLine(Transform parent, string name)
    {
        IncomeRow row = UI(parent, name).AddComponent<IncomeRow>();
        Label(row.transform, "Name", name);
        row.amount = Label(row.transform, "Amount", "0");
        row.price = Label(row.transform, "Price", "0");
        row.total = Label(row.transform, "Total", "0");
        row.hider = UI(row.transform, "Hider");
        return row;
    }

    /// <summary>
    /// Builds a fixed pool of five Review objects, all named Review and all created with false,
    /// kept in creation order in panel.reviews. happiness.review points at this panel, and the pool
    /// size is not tied to assets.reviewTexts.
    /// </summary>
    static GameObject BuildReviewsWindow(Transform windows)
    {
        GameObject window = UI(windows, "Reviews");
        ReviewPanel panel = window.AddComponent<ReviewPanel>();
        happiness.review = panel;
        panel.reviewTexts = assets.reviewTexts;
        panel.noReviews = Label(window.transform, "NoReviews", "").gameObject;
        panel.newReviewMessage = reviewMessage;
        panel.reviews = new Review[5];
        for (int i = 0; i < panel.reviews.Length; i++)
        {
            Review review = UI(window.transform, "Review", false).AddComponent<Review>();
            review.reviewText = Label(review.transform, "Text", "");
            review.nameText = Label(review.transform, "Name", "");
            review.stars = Img(review.transform, "Stars");
            panel.reviews[i] = review;
        }
        return window;
    }

    /// <summary>GoalPanel: the guest-count levels; from level 1 it unlocks the buy-land button.</summary>
    static GameObject BuildGoalsWindow(Transform windows)
    {
        GameObject window = UI(windows, "Levels");
        GoalPanel goals = window.AddComponent<GoalPanel>();
        // Three guest thresholds, 10, 25 and 50, matching the three Level objects below in the
        // same order.
        goals.levels = new[] { 10, 25, 50 };
        goals.window = UI(window.transform, "Panel");
        Transform panel = goals.window.transform;
        goals.goalGuests = Label(panel, "Guests", "");
        goals.reachText = Label(panel, "Reach", "");
        goals.levelText = Label(panel, "Level", "");
        goals.bar = Img(panel, "Bar");
        goals.levelsObjects = new[] { UI(panel, "Level1"), UI(panel, "Level2"), UI(panel, "Level3") };
        // Next and Previous call ChangeModifier with +1 and -1.
        goals.next = Btn(panel, "Next", () => goals.ChangeModifier(1)).gameObject;
        goals.prev = Btn(panel, "Previous", () => goals.ChangeModifier(-1)).gameObject;
        goals.concratz = UI(panel, "Congratulations", false);
        // goalBuyLand and buyLandLock are copied at this moment. If they are still null when
        // BuildWindows runs, GoalPanel keeps null.
        goals.buyLandButton = goalBuyLand;
        goals.buyLandLock = buyLandLock;
        goals.blurShader = NewMaterial();
        goals.reward = assets.reward;
        return window;
    }

    /// <summary>
    /// Creates one paint page. The painters and button prefab are shared by both pages; only the
    /// name, paintType and paints array differ between Floor and Wall.
    /// </summary>
    static void PaintPage(Transform window, string name, PaintType type, FloorPaint[] paints)
    {
        GameObject page = UI(window, name);
        PainterButtonParent parent = page.AddComponent<PainterButtonParent>();
        parent.paints = paints;
        parent.floorPainter = floorPainter;
        parent.wallPainter = wallPainter;
        parent.paintType = type;
        parent.paintButtonPrefab = paintButtonPrefab;
    }

    /// <summary>
    /// Set by BuildEscapeMenu. BuildWindows reads its SaveDialog and QuitWindow after that call
    /// returns.
    /// </summary>
    static EscapeMenu escapeMenu;

    /// <summary>The escape menu with its save dialog and quit confirmation (each its own window).</summary>
    static GameObject BuildEscapeMenu(Transform windows)
    {
        GameObject escape = UI(windows, "Escape");
        escapeMenu = escape.AddComponent<EscapeMenu>();
        escapeMenu.timeScaleManager = timeScale;

        // SaveDialog and QuitWindow are created under windows beside Escape, not inside it, so
        // windowManager can close each one on its own.
        GameObject save = UI(windows, "SaveDialog");
        InputField fileName = UIWith<InputField>(save.transform, "FileName");
        fileName.gameObject.AddComponent<Image>();
        // Saving passes the field's text, possibly empty, to SaveAs, then closes only the dialog.
        Btn(save.transform, "Save", () => { PersistentStorage.Instance.SaveAs(fileName.text); windowManager.CloseWindow(save); });
        Btn(save.transform, "Cancel", () => windowManager.CloseWindow(save));
        escapeMenu.SaveDialog = save;

        GameObject quit = UI(windows, "QuitWindow");
        Btn(quit.transform, "Quit", escapeMenu.Quit);
        Btn(quit.transform, "Cancel", escapeMenu.CloseCloseWindow);
        escapeMenu.QuitWindow = quit;

        // Resume closes the escape window through windowManager rather than deactivating it
        // directly.
        Btn(escape.transform, "Resume", () => windowManager.CloseWindow(escape));
        Btn(escape.transform, "Save", escapeMenu.Save);
        // optionsWindow is read at click time, so it does not matter that BuildOptions runs after
        // this method.
        Btn(escape.transform, "Options", () => windowManager.OpenWindow(optionsWindow));
        Btn(escape.transform, "Quit", escapeMenu.OpenQuitWindow);
        return escape;
    }

    /// <summary>
    /// Set by BuildOptions. The escape menu's Options button opens it.
    /// </summary>
    static GameObject optionsWindow;

    static GameObject BuildOptions(Transform windows)
    {
        optionsWindow = UI(windows, "Options");
        Transform o = optionsWindow.transform;
        OptionsMenu options = optionsWindow.AddComponent<OptionsMenu>();
        options.resolutionDropdown = Dropdown(o, "Resolution", options.ChangeResolution);
        options.quallityDropdown = Dropdown(o, "Quality", options.ChangeQuallity);
        // Quality options are appended Low, Medium, High, so dropdown indices 0 to 2 name them in
        // that order. The resolution dropdown gets no options here.
        foreach (string level in new[] { "Low", "Medium", "High" })
            options.quallityDropdown.options.Add(new TMP_Dropdown.OptionData(level));
        options.quallityHider = UI(o, "QualityHider", false);
        // Each toggle drops isOn and calls a parameterless OptionsMenu handler.
        options.vsync = Tgl(o, "VSync", isOn => options.Vsync());
        options.toggle = Tgl(o, "FullScreen", isOn => options.FullScreen());
        options.EdgeScroll = Tgl(o, "EdgeScrolling", isOn => options.EdgeScrolling());
        options.SSAOToggle = Tgl(o, "SSAO", isOn => options.SSAO());
        options.ShadowsToggle = Tgl(o, "Shadows", isOn => options.Shadows());
        options.AutoSave = Tgl(o, "AutoSave", isOn => options.AutoSaveToggle());
        options.inputField = UIWith<InputField>(o, "SaveFrequency");
        // The edited text is dropped, since SetAutoSaveFrequency takes no argument.
        options.inputField.onEndEdit.AddListener(text => options.SetAutoSaveFrequency());
        options.blocker = UI(o, "Blocker", false);
        return optionsWindow;
    }

    /// <summary>The debug and recording panel that F11 + Return opens (RecordOptions).</summary>
    static GameObject BuildRecordOptions(Transform windows)
    {
        GameObject panel = UI(windows, "RecordOptions");
        Transform p = panel.transform;
        // recordOptions is a shared object; this panel becomes its recordOptions window.
        recordOptions.recordOptions = panel;
        // SmallUI and TrackObject get no listener here, only their Toggle fields.
        recordOptions.uiSize = Tgl(p, "SmallUI", null);
        recordOptions.ShowWorldUi = Tgl(p, "ShowWorldUI", null);
        // isOn is set before the listener is added, so HideWorldUI is not called during setup.
        recordOptions.ShowWorldUi.isOn = true;
        recordOptions.ShowWorldUi.onValueChanged.AddListener(recordOptions.HideWorldUI);
        recordOptions.trackObject = Tgl(p, "TrackObject", null);
        Tgl(p, "DebugCamera", recordOptions.DebugCameraToggle);
        recordOptions.cameraRotationSpeed = UIWith<Slider>(p, "RotationSpeed");
        recordOptions.cameraPanSpeed = UIWith<Slider>(p, "PanSpeed");
        // Both sliders top out at 3, while their minimum keeps Slider's default of 0.
        recordOptions.cameraRotationSpeed.maxValue = 3;
        recordOptions.cameraPanSpeed.maxValue = 3;
        // Unlike the options blocker, this Blocker is created without a false argument.
        recordOptions.blocker = UI(p, "Blocker");
        recordOptions.wallprice = wallPriceObject;
        Btn(p, "BuyAllLand", recordOptions.BuyAllLand);
        Btn(p, "UnlockAll", recordOptions.UnlockAll);
        Btn(p, "AddMoney", recordOptions.AddMoney);
        Btn(p, "SpawnSeagul", recordOptions.SpawnStartingSeagul);
        return panel;
    }
}
