/*
 * Builds the main menu scene in code. Build creates a Canvas with MainMenu while it is inactive,
 * adds the menu, new-game, scenario and credit panels and their buttons, and makes one button per
 * scenario from GameAssets. It then fills the load and options panels before activating the
 * canvas. Buttons that only show or hide a panel use lambdas on the captured GameObject, and the
 * rest call MainMenu, LoadingPanel, OptionsMenu or KeybindingField handlers. The Panel, Label,
 * CreateButton, CreateToggle and Dropdown helpers create each object, parent it with
 * worldPositionStays false and attach its listener.
 */
using RennoTo;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene 1, the main menu: one Canvas holding MainMenu and its panels (Canvas/MainMenu,
/// Canvas/NewGameMenu, Canvas/Scenarios, Canvas/Credits), the save list (Canvas/Load) and the options
/// (Canvas/Options, with the volume slider and one KeybindingField per Keys value). Buttons are wired
/// to the handlers as the inspector would.
/// </summary>
public static class MainMenuScene
{
    // The label of each KeybindingField before a binding is saved: InputManager's defaults, in Keys order.
    static readonly KeyCode[] defaultKeys = {
        KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.Q, KeyCode.E, KeyCode.R,
        KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Space, KeyCode.PageUp, KeyCode.PageDown, KeyCode.Delete
    };

    /// <summary>
    /// Load and Options are created before the main panel because its LoadGame and Options buttons
    /// capture them in lambdas.
    /// </summary>
    public static void Build()
    {
        // Built inactive, so every Awake sees its references set.
        GameObject canvas = new GameObject("Canvas", typeof(Canvas));
        canvas.SetActive(false);
        MainMenu menu = canvas.AddComponent<MainMenu>();

        GameObject load = Panel("Load", canvas.transform, false);
        GameObject options = Panel("Options", canvas.transform, false);

        // menuParent starts active and the other top panels inactive, so only the main menu shows
        // once the canvas is activated.
        menu.menuParent = Panel("MainMenu", canvas.transform, true);
        CreateButton("NewGame", menu.menuParent.transform, "New Game", menu.StartNewGame);
        CreateButton("GameModes", menu.menuParent.transform, "Game Modes", menu.OpenNewGameMenu);
        CreateButton("LoadGame", menu.menuParent.transform, "Load Game", () => load.SetActive(true));
        CreateButton("Options", menu.menuParent.transform, "Options", () => options.SetActive(true));
        CreateButton("Credits", menu.menuParent.transform, "Credits", menu.OpenCredits);
        // CreateButton gets no handler here; the click goes to OpenLink on a Link component added
        // to the same object.
        Button discord = CreateButton("Discord", menu.menuParent.transform, "Discord", null);
        discord.onClick.AddListener(discord.gameObject.AddComponent<Link>().OpenLink);
        CreateButton("Quit", menu.menuParent.transform, "Quit", menu.QuitGame);

        menu.newGameMenu = Panel("NewGameMenu", canvas.transform, false);
        CreateButton("Tutorial", menu.newGameMenu.transform, "Tutorial", menu.StartNewTutorail);
        // Sandbox sits inside NewGameMenu and is active, so it shows whenever NewGameMenu does.
        menu.sandbox = Panel("Sandbox", menu.newGameMenu.transform, true);
        CreateButton("Creative", menu.sandbox.transform, "Creative Mode", menu.StartCreativeMode);
        CreateButton("Scenarios", menu.newGameMenu.transform, "Scenarios", menu.OpenScenarios);
        CreateButton("Back", menu.newGameMenu.transform, "Back", menu.OpenMenu);

        menu.scenarios = Panel("Scenarios", canvas.transform, false);
        foreach (ScenarioBase scenario in GameAssets.Get().scenarios)
        {
            // The foreach variable is fresh on each pass, so each lambda starts its own scenario.
            // The scenario's name serves as both object name and label.
            CreateButton(scenario.name, menu.scenarios.transform, scenario.name, () => menu.StartScenario(scenario));
        }
        CreateButton("Back", menu.scenarios.transform, "Back", menu.OpenNewGameMenu);

        menu.credits = Panel("Credits", canvas.transform, false);
        CreateButton("Back", menu.credits.transform, "Back", menu.OpenMenu);

        BuildLoadPanel(load);
        // menu.slider is the Volume slider returned by BuildOptions; no listener is added to it in
        // this file.
        menu.slider = BuildOptions(options);

        canvas.SetActive(true);
    }

    /// <summary>
    /// The save list: LoadingPanel fills List with copies of the LoadButton prefab when it opens.
    /// </summary>
    static void BuildLoadPanel(GameObject load)
    {
        LoadingPanel panel = load.AddComponent<LoadingPanel>();
        panel.buttonParent = Panel("List", load.transform, true).transform;
        panel.colorSelected = new Color(1f, 0.8f, 0.3f, 1f);
        panel.colorDeselected = Color.white;

        // The prefab carries Image, Button and LoadButton, and the Text created next is parented
        // under it. Its click calls its own LoadButton.Load.
        GameObject prefab = EngineHost.CreatePrefab("LoadButton", typeof(Image), typeof(Button), typeof(LoadButton));
        GameObject label = EngineHost.CreatePrefab("Text", typeof(Text));
        label.transform.SetParent(prefab.transform, false);
        prefab.GetComponent<Button>().onClick.AddListener(prefab.GetComponent<LoadButton>().Load);
        panel.loadButtonPrefab = prefab;

        // Load calls LoadingPanel.Load, while Back only hides the load panel.
        CreateButton("Load", load.transform, "Load", panel.Load);
        CreateButton("Back", load.transform, "Back", () => load.SetActive(false));
    }

    /// <summary>
    /// OptionsMenu with its dropdowns, toggles and autosave field wired to its handlers, the volume
    /// slider of MainMenu, and the key bindings.
    /// </summary>
    static Slider BuildOptions(GameObject options)
    {
        // Wires the same OptionsMenu fields as the level's options window, but passes handlers as
        // method groups through CreateToggle and Dropdown.
        OptionsMenu menu = options.AddComponent<OptionsMenu>();
        menu.resolutionDropdown = Dropdown("Resolution", options.transform, menu.ChangeResolution);
        menu.quallityDropdown = Dropdown("Quality", options.transform, menu.ChangeQuallity);
        menu.quallityDropdown.options.Add(new TMP_Dropdown.OptionData("Low"));
        menu.quallityDropdown.options.Add(new TMP_Dropdown.OptionData("Medium"));
        menu.quallityDropdown.options.Add(new TMP_Dropdown.OptionData("High"));
        menu.quallityHider = Panel("QualityHider", options.transform, false);
        menu.vsync = CreateToggle("VSync", options.transform, menu.Vsync);
        menu.toggle = CreateToggle("FullScreen", options.transform, menu.FullScreen);
        menu.EdgeScroll = CreateToggle("EdgeScrolling", options.transform, menu.EdgeScrolling);
        menu.SSAOToggle = CreateToggle("SSAO", options.transform, menu.SSAO);
        menu.ShadowsToggle = CreateToggle("Shadows", options.transform, menu.Shadows);
        menu.AutoSave = CreateToggle("AutoSave", options.transform, menu.AutoSaveToggle);
        // The autosave field is built directly with Image and InputField rather than through a
        // helper.
        menu.inputField = new GameObject("SaveFrequency", typeof(Image), typeof(InputField)).GetComponent<InputField>();
        menu.inputField.transform.SetParent(options.transform, false);
        menu.inputField.onEndEdit.AddListener(text => menu.SetAutoSaveFrequency());
        menu.blocker = Panel("Blocker", options.transform, false);

        // Volume has only a Slider and no listener here; Build hands it to MainMenu.
        Slider volume = new GameObject("Volume", typeof(Slider)).GetComponent<Slider>();
        volume.transform.SetParent(options.transform, false);

        GameObject bindings = Panel("Keybindings", options.transform, true);
        // Index i serves both as the Keys value and as the defaultKeys entry, so the two must list
        // the same keys in the same order. For example, i = 10 names the button after (Keys)10 and
        // labels it Space.
        for (int i = 0; i < defaultKeys.Length; i++)
        {
            Button button = CreateButton(((Keys)i).ToString(), bindings.transform, defaultKeys[i].ToString(), null);
            KeybindingField field = button.gameObject.AddComponent<KeybindingField>();
            field.button = button;
            field.targetKey = (Keys)i;
            button.onClick.AddListener(field.Select);
        }

        CreateButton("Back", options.transform, "Back", () => options.SetActive(false));
        return volume;
    }

    /// <summary>
    /// Panels carry only a RectTransform. SetParent with false keeps local values rather than world
    /// position.
    /// </summary>
    static GameObject Panel(string name, Transform parent, bool active)
    {
        GameObject panel = new GameObject(name, typeof(RectTransform));
        panel.transform.SetParent(parent, false);
        panel.SetActive(active);
        return panel;
    }

    /// <summary>
    /// Every label's GameObject is named Text, whatever it displays.
    /// </summary>
    static Text Label(Transform parent, string text)
    {
        Text label = new GameObject("Text", typeof(Text)).GetComponent<Text>();
        label.transform.SetParent(parent, false);
        label.text = text;
        return label;
    }

    /// <summary>
    /// A null onClick leaves the button with no listener, so callers can wire a component added
    /// afterwards.
    /// </summary>
    static Button CreateButton(string name, Transform parent, string label, UnityAction onClick)
    {
        Button button = new GameObject(name, typeof(Image), typeof(Button)).GetComponent<Button>();
        button.transform.SetParent(parent, false);
        Label(button.transform, label);
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    static Toggle CreateToggle(string name, Transform parent, UnityAction onChanged)
    {
        Toggle toggle = new GameObject(name, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
        toggle.transform.SetParent(parent, false);
        Label(toggle.transform, name);
        // isOn is dropped and onChanged is invoked on every change, so a null handler would throw
        // at the first toggle.
        toggle.onValueChanged.AddListener(isOn => onChanged());
        return toggle;
    }

    /// <summary>
    /// The dropdown starts with no options; callers add them, as BuildOptions does for Quality.
    /// </summary>
    static TMP_Dropdown Dropdown(string name, Transform parent, UnityAction<int> onChanged)
    {
        TMP_Dropdown dropdown = new GameObject(name, typeof(Image), typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
        dropdown.transform.SetParent(parent, false);
        dropdown.onValueChanged.AddListener(onChanged);
        return dropdown;
    }
}
