/// <summary>
/// Drives the title screen. It keeps a volume slider saved under "volume" in PlayerPrefs and
/// switches panels so one of scenarios, main menu, new-game menu or credits shows at a time. Its
/// buttons start or load games through GameManager.LoadScene.
/// </summary>
public class MainMenu : Singleton<MainMenu>
{
    public UnityEngine.UI.Slider slider;

    public UnityEngine.GameObject menuParent;

    public UnityEngine.GameObject scenarios;

    public UnityEngine.GameObject newGameMenu;

    public UnityEngine.GameObject credits;

    public UnityEngine.GameObject sandbox;

    private bool loadingStarted;

    private bool tutEnabled;

    private void Start()
    {
        this.slider.value = UnityEngine.PlayerPrefs.GetFloat("volume", 1f);
        // Resets the time scale so the menu runs at normal speed whatever value it was left at.
        UnityEngine.Time.timeScale = 1f;
        // The saved value is applied before the listener is added, so loading it triggers no
        // write. Each later change is stored.
        this.slider.onValueChanged.AddListener(delegate(float a)
        {
            this.SaveSlider();
        });
        // When no GameManager exists yet, scene 0 is loaded additively alongside this scene rather
        // than replacing it.
        if (Singleton<GameManager>.Instance == null)
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(0, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }
    }

    private void SaveSlider()
    {
        UnityEngine.PlayerPrefs.SetFloat("volume", this.slider.value);
    }

    public void StartNewGame()
    {
        this.tutEnabled = false;
        // Arguments: new game, file name, scenario, tutorial, creative.
        Singleton<GameManager>.Instance.LoadScene(true, "", null, false, false);
    }

    public void StartCreativeMode()
    {
        this.tutEnabled = false;
        Singleton<GameManager>.Instance.LoadScene(true, "", null, false, true);
    }

    public void StartNewTutorail()
    {
        this.tutEnabled = true;
        Singleton<GameManager>.Instance.LoadScene(true, "", null, true, false);
    }

    public void StartScenario(ScenarioBase scenario)
    {
        this.tutEnabled = false;
        Singleton<GameManager>.Instance.LoadScene(true, "", scenario, false, false);
    }

    /// <summary>
    /// Passing false for the new-game flag loads the named save file instead of starting a fresh
    /// game.
    /// </summary>
    public void LoadGame(string fileName)
    {
        Singleton<GameManager>.Instance.LoadScene(false, fileName, null, false, false);
    }

    public void QuitGame()
    {
        UnityEngine.Application.Quit();
    }

    /// <summary>
    /// The sandbox object is not in this set, so the Open methods leave its state unchanged.
    /// </summary>
    private void CloseAll()
    {
        this.scenarios.SetActive(false);
        this.menuParent.SetActive(false);
        this.newGameMenu.SetActive(false);
        this.credits.SetActive(false);
    }

    public void OpenScenarios()
    {
        this.CloseAll();
        this.scenarios.SetActive(true);
    }

    public void OpenMenu()
    {
        this.CloseAll();
        this.menuParent.SetActive(true);
    }

    public void OpenNewGameMenu()
    {
        this.CloseAll();
        this.newGameMenu.SetActive(true);
    }

    public void OpenCredits()
    {
        this.CloseAll();
        this.credits.SetActive(true);
    }

    private void Update()
    {
        if (this.loadingStarted)
        {
            // While loading, the master volume falls by 0.5 per second, going from 1 to silence in
            // 2 seconds. Otherwise it follows the slider.
            UnityEngine.AudioListener.volume -= UnityEngine.Time.deltaTime * 0.5f;
        }
        else
        {
            UnityEngine.AudioListener.volume = this.slider.value;
        }
    }
}
