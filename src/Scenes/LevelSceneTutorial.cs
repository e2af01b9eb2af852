/*
 * Builds the tutorial from pieces the UI build has already made: its window frame, the Tutorial
 * and ButtonFlasher components, a hidden holder of blockers, and one child component per step.
 * Each step receives references to HUD buttons, windows, item pages and assets held in
 * LevelScene's static fields. It reads fields that BuildHud sets, such as hudItems and
 * normalBlockers, so it has to run after the UI is built, or the steps get null references. Moving
 * a Step call moves that step in the tutorial's order.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial: Tutorial and ButtonFlasher on one object, its steps (TutorialState) as children in
/// step order, its window (a frame of its own), and the blockers it lifts step by step.
/// </summary>
public static partial class LevelScene
{
    static void BuildTutorial()
    {
        // canvas is set in BuildUI; the window, flash image, rotate hint and blockers all hang
        // directly under it.
        Transform c = canvas.transform;

        // The window: title, text, picture, a progress bar shared by the timed steps, and the two
        // end buttons that show once every step is done.
        GameObject frame = UI(c, "TutorialWindow");
        // The canvas is passed because this frame is outside the window manager. Frame makes the
        // drag bar child 0, so the content created next sits after it.
        Window window = Frame(frame, canvas);
        GameObject content = UI(frame.transform, "Tutorial");
        window.content = (RectTransform)content.transform;

        // Both components share one object, and every step made below becomes a child of it.
        GameObject tutorialObject = Root("Tutorial");
        tutorial = tutorialObject.AddComponent<Tutorial>();
        flasher = tutorialObject.AddComponent<ButtonFlasher>();
        // The flash image is parented to the canvas, not to the window, so it stays visible when
        // the tutorial window is hidden.
        flasher.flashingImage = (RectTransform)Raw(c, "Flash").transform;

        tutorial.tutorialWindow = frame;
        // tutorialWindow holds the frame object, while tutorail holds its Window component.
        tutorial.tutorail = window;
        tutorial.titleBox = Label(content.transform, "Title", "");
        tutorial.textBox = Label(content.transform, "Text", "");
        tutorial.imageSpace = Raw(content.transform, "Image");
        // progressBar is kept in a static field, and several timed steps below all get this same
        // bar. Its fill starts empty.
        progressBar = UI(content.transform, "Progress");
        Img(progressBar.transform, "Fill").fillAmount = 0;
        // Both end buttons start inactive.
        tutorial.backToMenuButton = Btn(content.transform, "BackToMenu", tutorial.GoBackToMenu);
        tutorial.backToMenuButton.gameObject.SetActive(false);
        tutorial.continuePlaying = Btn(content.transform, "ContinuePlaying", tutorial.ContinuePlaying);
        tutorial.continuePlaying.gameObject.SetActive(false);
        tutorial.backgroundColor = Color.white;
        // Read once on the first tutorial frame: the third button beside it becomes the kitchen tab.
        tutorial.kitchenTabButton = hudItems;
        // normalBlockers is the HUD's ButtonBlockers object from BuildHud, not one of the
        // tutorial's own blockers.
        tutorial.normalButtonBlockers = normalBlockers;
        // A label reading "R" that starts hidden.
        tutorial.rotateThing = Label(c, "RotateHint", "R").gameObject;
        tutorial.rotateThing.SetActive(false);

        // The blockers over the buttons each step opens; the item blockers: child x tab, child y tile.
        GameObject blockers = UI(c, "TutorialBlockers", false);
        // UI is called with false, so this holder and every blocker in it start inactive until the
        // tutorial activates it.
        tutorial.tutorailBlockerObject = blockers;
        ItemBlockerOverlay itemBlocker = UI(blockers.transform, "ItemBlockers").AddComponent<ItemBlockerOverlay>();
        // The blockers mirror the item window: one child per page, named after that page, and
        // under it one Image per item button, named after that button. Child i of page p therefore
        // covers button i of page p. For example, ItemBlockers child 1, child 4 covers the button
        // that the shelf step takes from itemPages[1].GetChild(4).
        foreach (Transform page in itemPages)
        {
            Transform tab = UI(itemBlocker.transform, page.name).transform;
            for (int i = 0; i < page.childCount; i++)
                Img(tab, page.GetChild(i).name);
        }
        // One image over the items button, shared by the select-bar and build-bar steps.
        GameObject itemButtonBlocker = Img(blockers.transform, "ItemButtonBlocker").gameObject;

        Transform steps = tutorialObject.transform;
        // Pan, Rotate and SpeedUp all write to the same progress bar.
        Step<PanState>(steps).progressBar = progressBar;
        Step<RotateState>(steps).progressBar = progressBar;
        SpeedUpState speedUp = Step<SpeedUpState>(steps);
        speedUp.progressBar = progressBar;
        speedUp.timeScaleManager = timeScale;
        speedUp.decorOverlayButton = hudDecorOverlay;

        // The exterior step gets the build, wall and door HUD buttons.
        BuildExteriourState exterior = Step<BuildExteriourState>(steps);
        exterior.buildButton = hudBuild;
        exterior.wallButton = hudWalls;
        exterior.doorButton = hudDoors;

        // The select-bar and build-bar steps get identical references, including the shared item
        // button blocker and item blocker overlay.
        SelectBarState selectBar = Step<SelectBarState>(steps);
        selectBar.itemPanel = itemsWindow;
        selectBar.itemButton = hudItems;
        selectBar.barItem = assets.barCounter;
        selectBar.barStoolItem = assets.barStool;
        selectBar.itemButtonBlocker = itemButtonBlocker;
        selectBar.itemBlocker = itemBlocker;

        RotateBarState rotateBar = Step<RotateBarState>(steps);
        rotateBar.progressBar = progressBar;
        // The rotate step is linked to the select-bar step created just before it.
        rotateBar.selectBarState = selectBar;

        BuildBarState buildBar = Step<BuildBarState>(steps);
        buildBar.itemPanel = itemsWindow;
        buildBar.itemButton = hudItems;
        buildBar.barItem = assets.barCounter;
        buildBar.barStoolItem = assets.barStool;
        buildBar.itemButtonBlocker = itemButtonBlocker;
        buildBar.itemBlocker = itemBlocker;

        // Each call adds a separate BuildCabinetState step with its own instruction text, item and
        // tile on page 1.
        PlaceOne(steps, "放置一个橱柜来存放盘子", assets.cabinet, 0, itemBlocker);
        PlaceOne(steps, "放置一个炸锅来炸薯条", assets.deepFryer, 6, itemBlocker);
        PlaceOne(steps, "在橱柜上放置一个砧板来切土豆", assets.cuttingBoard, 2, itemBlocker);

        BuildLiquorCabinetState shelf = Step<BuildLiquorCabinetState>(steps);
        shelf.furnitureTab = itemPages[1].gameObject;
        shelf.itemPanel = itemsWindow;
        shelf.itemButton = hudItems;
        // The child indices here and below depend on the order of the buttons on each item page.
        // Reordering a page moves the button a step waits for.
        shelf.liqorCabinetButton = itemPages[1].GetChild(4).gameObject;
        shelf.liqorItem = assets.shelf;
        shelf.itemBlocker = itemBlocker;

        BuildDIshwasherState dishwasher = Step<BuildDIshwasherState>(steps);
        dishwasher.kitchenTab = itemPages[1].gameObject;
        dishwasher.dishwasherButton = itemPages[1].GetChild(1).gameObject;
        dishwasher.dishwasherItem = assets.dishwasher;
        dishwasher.itemPanel = itemsWindow;
        dishwasher.itemButton = hudItems;
        dishwasher.itemBlocker = itemBlocker;

        HireStaffState hire = Step<HireStaffState>(steps);
        hire.staffPanel = staffWindow;
        hire.staffPanelButton = hudStaff;
        hire.hireStaffButton = hireButton;
        // This step's blocker image is created under the shared holder, so it starts inactive with
        // it.
        hire.hireStaffButtonBlocker = Img(blockers.transform, "HireStaffButtonBlocker").gameObject;

        OrderBottleState potatoes = Step<OrderBottleState>(steps);
        potatoes.ingredientPanel = ingredientsWindow;
        potatoes.ingredientButton = hudIngredients;
        potatoes.bottleAddButton = potatoAdd;
        potatoes.ingredientButtonBlocker = Img(blockers.transform, "IngredientButtonBlocker").gameObject;
        // Both ordering steps also get the time scale manager.
        potatoes.timeScaleManager = timeScale;

        OrderGlassState plates = Step<OrderGlassState>(steps);
        plates.croceryPanel = crockeryWindow;
        plates.croceryButton = hudCrockery;
        plates.glassAddButton = plateAdd;
        plates.menuButton = hudMenu;
        plates.croceryButtonBlocker = Img(blockers.transform, "CroceryButtonBlocker").gameObject;
        plates.timeScaleManager = timeScale;

        PutWineOnMenu fries = Step<PutWineOnMenu>(steps);
        fries.menuWindow = menuWindowObject;
        fries.menuButton = hudMenu;
        fries.MenuButtonBlocker = Img(blockers.transform, "MenuButtonBlocker").gameObject;

        // The guest-serving step gets no references.
        Step<ServingGuestsState>(steps);

        RepeatState repeat = Step<RepeatState>(steps);
        repeat.IngredientButton = hudIngredients;
        repeat.RepeatButton = repeatButton;
        repeat.IngredientPanel = ingredientsWindow;

        // The decor overlay step gets the same HUD button that the speed-up step received.
        OpenDecorOvelayState decorOverlay = Step<OpenDecorOvelayState>(steps);
        decorOverlay.decorOverlayButton = hudDecorOverlay;
        decorOverlay.overLay = overLay;

        PlacingDecor decor = Step<PlacingDecor>(steps);
        decor.decorTab = itemPages[2].gameObject;
        decor.itemPanel = itemsWindow;
        decor.itemButton = hudItems;
        decor.decorButton = itemPages[2].GetChild(3).gameObject;
        decor.decorItem = assets.plant;
        decor.itemBlocker = itemBlocker;

        Step<HappinessState>(steps);
    }

    /// <summary>
    /// Adds T on a child given T's own type name, for example PanState. The three PlaceOne steps
    /// therefore all get the name BuildCabinetState and differ only by position.
    /// </summary>
    static T Step<T>(Transform steps) where T : TutorialState
    {
        return Child(steps, typeof(T).Name).AddComponent<T>();
    }

    /// <summary>A "place one of this item" step on the kitchen page (BuildCabinetState).</summary>
    static void PlaceOne(Transform steps, string text, Item item, int tile, ItemBlockerOverlay itemBlocker)
    {
        // Each call adds another BuildCabinetState child, so calling order decides where this step
        // falls among the others.
        BuildCabinetState step = Step<BuildCabinetState>(steps);
        step.text = text;
        step.itemTab = itemPages[1].gameObject;
        step.Item = item;
        step.itemPanel = itemsWindow;
        step.itemButton = hudItems;
        step.itemBlocker = itemBlocker;
        // x picks the item blocker's page child and y the tile child under it. Passing tile 6 for
        // the deep fryer gives (1, 6): page child 1, blocker child 6.
        step.unlockTileIndex = new Vector2Int(1, tile);
    }
}
