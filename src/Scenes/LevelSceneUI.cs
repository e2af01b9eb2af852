/*
 * Builds the level's whole UI in code and keeps what other builders need in static fields. BuildUI
 * makes the canvas, then the prefabs that the window manager and panels take, then the HUD, the
 * free panels, the managed windows and the scenario window, and finally two world-space canvases.
 * Every element comes from a few helpers: UI makes a RectTransform object, Label, Img and Raw add
 * one graphic, and Btn adds an image, a button, a label child and a click listener. Lambdas read
 * the target fields when clicked, but method groups such as timeScale.Pause bind to the object
 * present at build time, so those components must already exist.
 */
using System.Collections.Generic;
using RennoTo;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The level's UI: one Canvas with the HUD (money, date, loan, build and management buttons,
/// overlays, speed), the windows that WindowManagerNew wraps in frames at its Start (Canvas/Windows/...;
/// after Start each window's content sits in a frame, Canvas/Windows/Window(Clone)/Menu/...), the
/// scenario and tutorial windows, the message box, hints and the tutorial blockers. Buttons are wired
/// to their handlers as the inspector would.
/// </summary>
public static partial class LevelScene
{
    /// <summary>
    /// The single screen canvas that BuildUI creates. Frame receives it for the scenario and
    /// tutorial frames.
    /// </summary>
    static Canvas canvas;
    /// <summary>
    /// Every HUD open-window lambda calls OpenWindow on this manager.
    /// </summary>
    static WindowManagerNew windowManager;
    static Tutorial tutorial;
    static ButtonFlasher flasher;

    // UI prefabs, built next to the UI they belong to.
    static GameObject windowPrefab, tabWindowPrefab, dishButtonPrefab, messagePrefab, historyPrefab, paintButtonPrefab;

    // UI the tutorial steps point at.
    static GameObject hudItems, hudWalls, hudDoors, hudStaff, hudIngredients, hudCrockery, hudMenu, hudDecorOverlay, hudBuild;
    /// <summary>
    /// The HUD lambdas read these fields when clicked, not when the lambdas are built. They can
    /// therefore be filled after BuildHud has run.
    /// </summary>
    static GameObject itemsWindow, menuWindowObject, ingredientsWindow, crockeryWindow, staffWindow;
    /// <summary>
    /// normalBlockers is set in BuildHud and progressBar in BuildTutorial. The others are targets
    /// for the tutorial steps.
    /// </summary>
    static GameObject potatoAdd, plateAdd, repeatButton, hireButton, normalBlockers, progressBar;
    /// <summary>
    /// The pages of the items window; the tutorial indexes their children to find specific item
    /// buttons.
    /// </summary>
    static Transform[] itemPages;

    static void BuildUI()
    {
        GameObject canvasObject = Root("Canvas");
        canvas = canvasObject.AddComponent<Canvas>();
        // The scaler's reference and the rect are both 1920 by 1080. Placing the rect at (960,
        // 540) puts its centre at half the reference in each axis.
        canvasObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
        RectTransform canvasRect = (RectTransform)canvasObject.transform;
        canvasRect.sizeDelta = new Vector2(1920, 1080);
        canvasRect.position = new Vector3(960, 540, 0);
        // The record options and the context menus keep this canvas, so it must exist before
        // either uses it.
        recordOptions.canvas = canvas;
        contextMenus.canvas = canvasRect;
        Transform c = canvasObject.transform;

        // The prefabs come first because the window manager is handed windowPrefab and
        // tabWindowPrefab just below.
        BuildPrefabs();

        GameObject windows = UI(c, "Windows");
        ((RectTransform)windows.transform).sizeDelta = canvasRect.sizeDelta;
        // Per the class summary, the manager wraps the windows under this object in frames at its
        // Start.
        windowManager = windows.AddComponent<WindowManagerNew>();
        windowManager.windowPrefab = windowPrefab;
        windowManager.tabWindowPrefab = tabWindowPrefab;

        // Sibling order decides drawing, since later children render on top. So the HUD covers
        // Windows, the panels cover the HUD, and the scenario window covers everything.
        BuildHud(c);
        BuildPanels(c);
        BuildWindows(windows.transform);
        BuildScenarioWindow(c);

        // World-space UI: the sell price shown over an object in delete mode, the staff name plate.
        GameObject returnPrice = Root("ReturnPrice");
        returnPrice.AddComponent<Canvas>();
        Label(returnPrice.transform, "Price", "");
        placer.returnPrice = returnPrice;
        GameObject namePlate = Root("NamePlate");
        namePlate.AddComponent<Canvas>();
        waiters.namePlateParent = namePlate.transform;
        waiters.namePlate = Label(namePlate.transform, "Name", "");
    }

    static void BuildHud(Transform c)
    {
        Transform hud = UI(c, "HUD").transform;

        Text moneyText = Label(hud, "Money", "");
        // MoneyText sits on the label's own object and points back at that same Text.
        moneyText.gameObject.AddComponent<MoneyText>().text = moneyText;
        Transform date = UI(hud, "Date").transform;
        clock.text = Label(date, "Day", "");
        clock.monthText = Label(date, "Month", "");
        // The open-state label starts with this text, and restaurant updates it through openText.
        restaurant.openText = Label(hud, "Open", "关门");

        Transform loan = UI(hud, "Loan").transform;
        money.loanText = Label(loan, "Loan", "");
        money.dailyIntrestText = Label(loan, "Interest", "");
        // Each click changes the loan by 100, and RepayLoan by minus 100.
        Btn(loan, "TakeLoan", () => money.ChangeLoan(100));
        Btn(loan, "RepayLoan", () => money.ChangeLoan(-100));

        hudBuild = UI(hud, "Build");
        Transform build = hudBuild.transform;
        hudItems = Btn(build, "Items", () => windowManager.OpenWindow(itemsWindow)).gameObject;
        // SetPlacementMode takes an int, so the PlacementMode value is cast.
        hudWalls = Btn(build, "Walls", () => objectManager.SetPlacementMode((int)PlacementMode.Wall)).gameObject;
        hudDoors = Btn(build, "Doors", () => wallPlacer.DoorPlacement(assets.door)).gameObject;
        Btn(build, "StaffDoors", () => wallPlacer.DoorPlacement(assets.staffDoor));
        Btn(build, "Windows", () => wallPlacer.WindowPlacement(assets.window));
        Btn(build, "Delete", objectManager.ToggleDeleteMode);
        Btn(build, "Paint", () => windowManager.OpenWindow(paintWindow));
        Button buyLand = Btn(build, "BuyLand", () => objectManager.SetPlacementMode((int)PlacementMode.LandBuying));
        // BuyLand starts with its Button component disabled and a Lock image on it. Both are kept
        // in static fields, goalBuyLand and buyLandLock.
        buyLand.enabled = false;
        buyLandLock = Img(buyLand.transform, "Lock").gameObject;
        Btn(build, "FloorUp", grid.LayerUp);
        Btn(build, "FloorDown", grid.LayerDown);
        FloorSelector floors = UI(build, "Floors").AddComponent<FloorSelector>();
        // The three images are ordered ground, upper, roof. The selector shows the chosen floor
        // white and the others grey at half brightness.
        floors.images = new[] { Raw(floors.transform, "Ground"), Raw(floors.transform, "Upper"), Raw(floors.transform, "Roof") };
        floors.selectedColor = Color.white;
        floors.deselectedColor = new Color(0.5f, 0.5f, 0.5f, 1);
        grid.floorSelector = floors;
        goalBuyLand = buyLand;

        Transform management = UI(hud, "Management").transform;
        hudMenu = Btn(management, "Menu", () => windowManager.OpenWindow(menuWindowObject)).gameObject;
        hudIngredients = Btn(management, "Ingredients", () => windowManager.OpenWindow(ingredientsWindow)).gameObject;
        // The stock counts are built as children of the ingredients button itself.
        BuildStock(hudIngredients);
        hudCrockery = Btn(management, "Crockery", () => windowManager.OpenWindow(crockeryWindow)).gameObject;
        hudStaff = Btn(management, "Staff", () => windowManager.OpenWindow(staffWindow)).gameObject;
        Btn(management, "Research", () => windowManager.OpenWindow(researchWindow));
        Btn(management, "Income", () => windowManager.OpenWindow(incomeWindow));
        Btn(management, "Reviews", () => windowManager.OpenWindow(reviewsWindow));
        Btn(management, "Levels", () => windowManager.OpenWindow(goalsWindow));
        // The goal button's object is also handed to scenarios.
        scenarios.goalButton = Btn(management, "Goal", scenarios.OpenScenarioWindow).gameObject;

        Transform overlays = UI(hud, "Overlays").transform;
        Button decor = Btn(overlays, "Decor", () => overLay.OpenOverlay((int)Overlays.Decor));
        Button hygene = Btn(overlays, "Hygene", () => overLay.OpenOverlay((int)Overlays.Hygene));
        Btn(overlays, "Sound", () => overLay.OpenOverlay((int)Overlays.Sound));
        // Btn always adds an Image to the button object, so GetComponent finds the button's own
        // background. Only the decor and hygiene overlays receive one.
        overLay.decorOverlay = decor.GetComponent<Image>();
        overLay.HygeneOverlay = hygene.GetComponent<Image>();
        hudDecorOverlay = decor.gameObject;

        Transform speed = UI(hud, "Speed").transform;
        Btn(speed, "Pause", timeScale.Pause);
        // The three speed buttons set the scale to 1, 2 and 3.
        Btn(speed, "Speed1", () => timeScale.SetScale(1));
        Btn(speed, "Speed2", () => timeScale.SetScale(2));
        Btn(speed, "Speed3", () => timeScale.SetScale(3));

        GameObject newReview = UI(hud, "NewReview");
        newReview.AddComponent<CanvasGroup>();
        Label(newReview.transform, "Text", "");
        // NewReviewMessage and its HintBox share the object with the CanvasGroup and the Text
        // child.
        reviewMessage = newReview.AddComponent<NewReviewMessage>();
        reviewMessage.hintbox = newReview.AddComponent<HintBox>();

        normalBlockers = UI(hud, "Blockers");
        // ButtonBlockers gets three blocker images: door, start and priorities.
        ButtonBlockers blockers = normalBlockers.AddComponent<ButtonBlockers>();
        blockers.doorBlocker = Img(normalBlockers.transform, "DoorBlocker").gameObject;
        blockers.startBlockers = Img(normalBlockers.transform, "StartBlockers").gameObject;
        blockers.priortiesBlocker = Img(normalBlockers.transform, "PrioritiesBlocker").gameObject;
    }

    static GameObject paintWindow, researchWindow, incomeWindow, reviewsWindow, goalsWindow, buyLandLock;
    static Button goalBuyLand;
    static NewReviewMessage reviewMessage;

    /// <summary>The stock counts on the HUD's ingredients button (IngredientsButton).</summary>
    static void BuildStock(GameObject button)
    {
        IngredientsButton stock = button.AddComponent<IngredientsButton>();
        Transform counts = UI(button.transform, "Stock").transform;
        List<Text> texts = new List<Text>();
        List<RawImage> warnings = new List<RawImage>();
        // One count label and one warning image per IngredientType value from 0 to 5, each named
        // after the enum value. The two arrays are therefore indexed by the enum value. Index 0
        // holds the label named ((IngredientType)0) and the image with that name plus "Warning". A
        // seventh ingredient type would need a higher loop bound.
        for (int i = 0; i < 6; i++)
        {
            string name = ((IngredientType)i).ToString();
            texts.Add(Label(counts, name, "0"));
            warnings.Add(Raw(counts, name + "Warning"));
        }
        stock.ingredients = texts.ToArray();
        stock.warnings = warnings.ToArray();
        stock.plates = Label(counts, "Plates", "0");
        stock.glasses = Label(counts, "Glasses", "0");
        stock.wineGlasses = Label(counts, "WineGlasses", "0");
        stock.plateWarning = Raw(counts, "PlateWarning");
        stock.GlassWarning = Raw(counts, "GlassWarning");
        stock.WineGlassWarning = Raw(counts, "WineGlassWarning");
        // The cabinet and storage rack warnings are plain objects that start inactive.
        stock.cabinetWarning = UI(counts, "CabinetWarning", false);
        stock.storageRackWarning = UI(counts, "StorageRackWarning", false);
        stock.red = Color.red;
        stock.white = Color.white;
        stock.alert = assets.alert;
    }

    static GameObject wallPriceObject;

    /// <summary>
    /// Panels outside the window manager: checklist, month report, messages, placement hints, the
    /// wall price, the object menus, the context menu template and the tutorial's helpers.
    /// </summary>
    static void BuildPanels(Transform c)
    {
        GameObject checkList = UI(c, "CheckList");
        Img(checkList.transform, "Background");
        UIWith<TextMeshProUGUI>(checkList.transform, "Text");
        // The checklist is handed assets.requiredItems, and a TextMeshPro text is added under it.
        checkList.AddComponent<CheckList>().requiredItems = assets.requiredItems;

        GameObject month = UI(c, "EndOfMonth");
        month.AddComponent<CanvasGroup>();
        EndOfTheMonthStats stats = month.AddComponent<EndOfTheMonthStats>();
        stats.profit = Label(month.transform, "Profit", "");
        stats.expenses = Label(month.transform, "Expenses", "");
        stats.income = Label(month.transform, "Income", "");

        GameObject history = UI(c, "MessageHistory");
        MessageHistory messageHistory = history.AddComponent<MessageHistory>();
        messageHistory.historyMessages = historyPrefab;
        // Messages written to the history go under this Content child.
        messageHistory.p = UI(history.transform, "Content").transform;

        MessageBox box = UI(c, "MessageBox").AddComponent<MessageBox>();
        box.messagePrefab = messagePrefab;
        // The message box passes finished messages on to the history built just above.
        box.messageHistory = messageHistory;
        box.moveSpeed = 400;
        box.lifeTime = 5;
        box.lineSpacing = 60;
        box.offset = 10;
        // The two icons are textures loaded by name through GameAssets.Tex.
        box.ToughtImage = GameAssets.Tex("Tought");
        box.WarningImage = GameAssets.Tex("Warning");
        box.red = new Color(1, 0.6f, 0.6f, 1);
        box.white = Color.white;
        box.green = new Color(0.6f, 1, 0.6f, 1);
        box.redText = new Color(0.6f, 0, 0, 1);
        box.Warningalert = assets.Warningalert;

        GameObject hints = UI(c, "PlacementHints");
        hints.AddComponent<CanvasGroup>();
        PlacementHints placementHints = hints.AddComponent<PlacementHints>();
        placementHints.text = Label(hints.transform, "Text", "");
        placementHints.canvas = (RectTransform)c;

        // wallPlacer writes to this label, and its object is kept in wallPriceObject.
        Text wallPrice = Label(c, "WallPrice", "");
        wallPlacer.price = wallPrice;
        wallPriceObject = wallPrice.gameObject;

        Transform objectMenus = UI(c, "ObjectMenus").transform;
        selector.objectMenuParent = objectMenus;
        // The default object menu, with Move and Remove wired to its own methods, is created under
        // the parent the selector uses for object menus.
        GameObject objectMenu = UI(objectMenus, "ObjectMenu");
        ObjectMenu defaultMenu = objectMenu.AddComponent<ObjectMenu>();
        defaultMenu.selector = selector;
        Btn(objectMenu.transform, "Move", defaultMenu.Move);
        Btn(objectMenu.transform, "Remove", defaultMenu.Remove);
        selector.defaultObjectWindow = objectMenu;

        // The guest window that GuestManager opens on a click on a guest (each guest gets a copy):
        // the guest's name and thoughts (GuestContext), the guest outlined (GuestWindow). It is not
        // one of ContextMenuManager's menus too, or a click on a guest would open two windows.
        GameObject guestContext = UI(UI(c, "ContextMenus").transform, "GuestContext", false);
        // Created inactive, because it is passed false to UI. WindowName, GuestContext and
        // GuestWindow share its object.
        guestContext.AddComponent<WindowName>();
        GuestContext context = guestContext.AddComponent<GuestContext>();
        context.title = Label(guestContext.transform, "Title", "");
        context.toughtBox = Label(guestContext.transform, "Toughts", "");
        guestContext.AddComponent<GuestWindow>();
        guestManager.guestWindow = guestContext;
        // A waiter's menu: a PriorityButton per duty block (child 0 its RawImage, then a label per
        // Priotity value, the current one shown) and the fire button.
        GameObject staffContext = UI(guestContext.transform.parent, "StaffContext");
        staffContext.AddComponent<WindowName>();
        StaffContext staff = staffContext.AddComponent<StaffContext>();
        // The order of this array is the order of staff.priorityButtons, so index 0 is the serving
        // block.
        string[] duties = { "Serving", "Cooking", "DishWashing", "Cleaning", "Reseaching" };
        staff.priorityButtons = new PriorityButton[duties.Length];
        for (int i = 0; i < duties.Length; i++)
        {
            GameObject duty = UI(staffContext.transform, duties[i]);
            Raw(duty.transform, "Image");
            PriorityButton priority = duty.AddComponent<PriorityButton>();
            // Five labels follow the RawImage, one for each Priotity value from 0 to 4. Each is
            // named after its value and reads, for example, "Serving: " followed by the name of
            // Priotity 0.
            priority.priorityImages = new GameObject[5];
            for (int p = 0; p < 5; p++)
                priority.priorityImages[p] = Label(duty.transform, ((Priotity)p).ToString(), duties[i] + ": " + (Priotity)p).gameObject;
            staff.priorityButtons[i] = priority;
        }
        Btn(staffContext.transform, "Fire", staff.Fire);
        // An oven's or mixer's menu (SliderPanelData): the setting's name and time, and the slider.
        GameObject sliderContext = UI(guestContext.transform.parent, "SliderContext");
        sliderContext.AddComponent<WindowName>();
        SliderContext sliderMenu = sliderContext.AddComponent<SliderContext>();
        sliderMenu.propertieName = Label(sliderContext.transform, "Property", "");
        sliderMenu.textValue = Label(sliderContext.transform, "Value", "");
        sliderMenu.slider = UIWith<Slider>(sliderContext.transform, "Slider");
        // Only the staff and slider menus are registered, which keeps the guest window out, as the
        // comment above explains.
        contextMenus.contextMenus = new RennoTo.ContextMenu[] { staff, sliderMenu };
    }

    /// <summary>
    /// The scenario window: a frame of its own (ScenarioManager opens, closes and drags it), its
    /// content ScenarioWindow with four challenge viewers.
    /// </summary>
    static void BuildScenarioWindow(Transform c)
    {
        GameObject frame = UI(c, "ScenarioWindow");
        // The canvas is passed because this frame is not one of the window manager's.
        Window window = Frame(frame, canvas);
        GameObject content = UI(frame.transform, "Scenario");
        window.content = (RectTransform)content.transform;
        ScenarioWindow scenario = content.AddComponent<ScenarioWindow>();
        scenario.title = Label(content.transform, "Title", "");
        scenario.paragraph = Label(content.transform, "Paragraph", "");
        // scenario.windowPrefab receives the Intro panel object built here. Its Close button calls
        // HideWindowPrefab.
        scenario.windowPrefab = UI(content.transform, "Intro");
        Btn(scenario.windowPrefab.transform, "Close", scenario.HideWindowPrefab);
        scenario.challengeViewers = new ChallengeViewer[4];
        // Four viewers named Challenge1 to Challenge4. Their completed and failed marks both start
        // inactive.
        for (int i = 0; i < 4; i++)
        {
            ChallengeViewer viewer = UI(content.transform, "Challenge" + (i + 1)).AddComponent<ChallengeViewer>();
            viewer.challangeText = Label(viewer.transform, "Text", "");
            viewer.progressText = Label(viewer.transform, "Progress", "");
            viewer.progressBar = Img(viewer.transform, "Bar");
            viewer.completedMark = UI(viewer.transform, "Completed", false);
            viewer.failedMark = UI(viewer.transform, "Failed", false);
            scenario.challengeViewers[i] = viewer;
        }
        // Continue and Restart call straight into scenarios.
        Btn(content.transform, "Continue", scenarios.ConinueScenario);
        Btn(content.transform, "Restart", scenarios.ReloadLevel);
        scenarios.scenarioWindow = scenario;
        scenarios.ScenarioWindowBase = window;
    }

    // ---- prefabs ----

    static void BuildPrefabs()
    {
        windowPrefab = EngineHost.CreatePrefab("Window", typeof(RectTransform));
        // The frame gets a null canvas. The class summary says frames in the window manager take
        // DragBar.canvas from it instead.
        Frame(windowPrefab, null);

        tabWindowPrefab = EngineHost.CreatePrefab("Window", typeof(RectTransform));
        Frame(tabWindowPrefab, null);
        // The tab window is the same frame plus TabWindowCreator, whose tab buttons go under the
        // Tabs child.
        TabWindowCreator tabs = tabWindowPrefab.AddComponent<TabWindowCreator>();
        tabs.tabParent = UI(tabWindowPrefab.transform, "Tabs").transform;
        // The label on the button itself: TabWindowCreator.Init labels it while the frame is hidden
        // (Window.Init hides it), when only the object searched itself can answer GetComponentInChildren.
        tabs.tabButtonPrefab = EngineHost.CreatePrefab("Tab", typeof(RectTransform), typeof(Text), typeof(Button));

        // Each dish button carries MenuDish, a CloseButton on the same object, and icon, name,
        // hider, edge and lock children.
        dishButtonPrefab = EngineHost.CreatePrefab("Dish", typeof(RectTransform), typeof(Image), typeof(Button));
        MenuDish dish = dishButtonPrefab.AddComponent<MenuDish>();
        dish.closeButton = dishButtonPrefab.AddComponent<CloseButton>();
        dish.icon = Raw(dishButtonPrefab.transform, "Icon");
        dish.dishName = Label(dishButtonPrefab.transform, "Name", "");
        dish.hider = UI(dishButtonPrefab.transform, "Hider");
        dish.edge = UI(dishButtonPrefab.transform, "Edge");
        // Dishes start locked; Progression opens them.
        dish.lockObject = UI(dishButtonPrefab.transform, "Lock");
        // Clicking the dish button calls the dish's Select.
        dishButtonPrefab.GetComponent<Button>().onClick.AddListener(dish.Select);

        messagePrefab = EngineHost.CreatePrefab("Message", typeof(RectTransform), typeof(Image));
        // A message has the Message component, a Text child and an Icon child.
        messagePrefab.AddComponent<Message>();
        Label(messagePrefab.transform, "Text", "");
        Raw(messagePrefab.transform, "Icon");

        historyPrefab = EngineHost.CreatePrefab("HistoryMessage", typeof(RectTransform));
        Label(historyPrefab.transform, "Text", "");

        paintButtonPrefab = EngineHost.CreatePrefab("PaintButton", typeof(RectTransform), typeof(Image), typeof(Button));
        PainterButton paint = paintButtonPrefab.AddComponent<PainterButton>();
        paint.icon = Raw(paintButtonPrefab.transform, "Icon");
        paint.paintName = Label(paintButtonPrefab.transform, "Name", "");
        paint.priceText = Label(paintButtonPrefab.transform, "Price", "");
        // Clicking a paint button calls its PainterButton's Select.
        paintButtonPrefab.GetComponent<Button>().onClick.AddListener(paint.Select);
    }

    /// <summary>
    /// A window frame: CanvasGroup and Window on the root, child 0 the drag bar with the header and
    /// the close button; the content goes after them. Frames inside the window manager get their
    /// DragBar.canvas from it; the scenario and tutorial frames get it here.
    /// </summary>
    static Window Frame(GameObject root, Canvas dragCanvas)
    {
        // A CanvasGroup is added before the Window, on the same root.
        root.AddComponent<CanvasGroup>();
        Window window = root.AddComponent<Window>();
        // The frame's tuning values are speed 4, startSize 0.8 and borderWidth 20.
        window.speed = 4;
        window.startSize = 0.8f;
        window.borderWidth = 20;
        // The drag bar must be the first child made here, because the content goes after it. It is
        // 300 by 30.
        GameObject bar = UI(root.transform, "DragBar");
        ((RectTransform)bar.transform).sizeDelta = new Vector2(300, 30);
        bar.AddComponent<DragBar>().canvas = dragCanvas;
        window.headerText = Label(bar.transform, "Header", "");
        // The Close button on the bar calls this frame's own Window.Close.
        Btn(bar.transform, "Close", window.Close);
        return window;
    }

    // ---- UI helpers ----

    static GameObject UI(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the child's local values instead of preserving its world position
        // under the new parent.
        go.transform.SetParent(parent, false);
        go.AddComponent<RectTransform>();
        // Deactivation comes after parenting and before any component is added by the caller.
        // Components added later to an inactive object do not get Awake until the object is
        // activated.
        if (!active)
            go.SetActive(false);
        return go;
    }

    static T UIWith<T>(Transform parent, string name) where T : Component
    {
        // The component goes on a fresh child, never on the parent.
        return UI(parent, name).AddComponent<T>();
    }

    static Text Label(Transform parent, string name, string text)
    {
        // Only the text is set; font and layout are left at the component's defaults.
        Text label = UIWith<Text>(parent, name);
        label.text = text;
        return label;
    }

    static Image Img(Transform parent, string name)
    {
        return UIWith<Image>(parent, name);
    }

    static RawImage Raw(Transform parent, string name)
    {
        return UIWith<RawImage>(parent, name);
    }

    /// <summary>A button labelled with its name.</summary>
    static Button Btn(Transform parent, string name, UnityAction onClick)
    {
        // The button's visible text is its own name, held in a child called Text. For example,
        // Btn(loan, "TakeLoan", ...) shows "TakeLoan".
        GameObject go = UI(parent, name);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        Label(go.transform, "Text", name);
        // A null handler leaves the button with no listener.
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    static Toggle Tgl(Transform parent, string name, UnityAction<bool> onChanged)
    {
        // Built like Btn, but with a Toggle and a bool handler, which is skipped when null.
        GameObject go = UI(parent, name);
        go.AddComponent<Image>();
        Toggle toggle = go.AddComponent<Toggle>();
        Label(go.transform, "Text", name);
        if (onChanged != null)
            toggle.onValueChanged.AddListener(onChanged);
        return toggle;
    }

    static TMP_Dropdown Dropdown(Transform parent, string name, UnityAction<int> onChanged)
    {
        // The component goes on its own child and gets no label. The handler is added as given.
        TMP_Dropdown dropdown = UIWith<TMP_Dropdown>(parent, name);
        dropdown.onValueChanged.AddListener(onChanged);
        return dropdown;
    }
}
