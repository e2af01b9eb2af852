/*
 * Drives scene changes around a persistent scene, behind a fading loading screen. At start, with
 * only one scene open, it additively loads build index 1. LoadScene and RetrunToMenu store their
 * request in fields, fade the screen in and run LoadLevel. LoadLevel unloads every other scene,
 * additively loads the target and fades back out. OnMainSceneLoaded applies the stored request to
 * the new scene's singletons, and the loading camera is switched off once loading finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
    public GameObject cam;
    public Fader loadingScreen;
    public Fader loadingText;
    AsyncOperation currentLoading;
    bool loadingMenu;
    int buildIndex;
    bool newLevel;
    string fileName;
    ScenarioBase scenario;
    bool tutorail;
    bool creativeMode;
    public bool playIntro;

    private void Start()
    {
        // With one scene open, the menu (build index 1) is loaded beside it, and the camera stays
        // on until FinishLoading turns it off.
        if (SceneManager.sceneCount == 1)
        {
            cam.SetActive(true);
            playIntro = true;
            currentLoading = SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);
            currentLoading.completed += FinishLoading;
        }
    }

    public void LoadScene(bool newLevel, string fileName, ScenarioBase scenario = null, bool tutorail = false, bool creativeMode = false)
    {
        this.newLevel = newLevel;
        this.fileName = fileName;
        this.scenario = scenario;
        this.tutorail = tutorail;
        this.creativeMode = creativeMode;

        // OnMainSceneLoaded uses the buildIndex field, not the coroutine's parameter, to find the
        // scene it makes active.
        buildIndex = 2;
        loadingMenu = false;
        loadingScreen.FadeIn();
        StartCoroutine(LoadLevel(2));
    }

    public static void RetrunToMenu()
    {
        // Without a GameManager, the menu is loaded in single mode, which replaces all open
        // scenes, and no fade is shown.
        if (Instance == null)
        {
            SceneManager.LoadSceneAsync(1);
            return;
        }

        Instance.loadingMenu = true;
        Instance.buildIndex = 1;
        Instance.playIntro = false;
        Instance.loadingScreen.FadeIn();
        Instance.StartCoroutine(Instance.LoadLevel(1));
    }

    IEnumerator LoadLevel(int buildIndex)
    {
        while (!loadingScreen.FadeReady())
        {
            yield return null;
        }

        //Set Loading Cam Active
        cam.SetActive(true);

        loadingText.FadeIn();
        while (!loadingText.FadeReady()) //Wait for text Fade
        {
            yield return null;
        }

        // Unloading starts only after the text has fully faded in, so the old level goes away
        // behind the faded-in loading screen.
        UnloadAllScenesExcept("PresistantScene"); //Unload current level scene
        while (!UnloadingFinished()) //Wait for Unloading
        {
            yield return null;
        }

        //Load new Scene
        currentLoading = SceneManager.LoadSceneAsync(buildIndex, LoadSceneMode.Additive);
        currentLoading.completed += OnMainSceneLoaded;
        while (!currentLoading.isDone)
        {
            yield return null;
        }

        loadingText.FadeOut();
        while (!loadingText.FadeReady()) //Wait for text Fade out
        {
            yield return null;
        }

        loadingScreen.FadeOut();   

    }

    void OnMainSceneLoaded(AsyncOperation operation)
    {
        // Making the new scene active first means objects created while the request is applied go
        // into that scene rather than the persistent one.
        SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(buildIndex));
        if (!loadingMenu)
        {
            if (!newLevel)
            {
                Singleton<PersistentStorage>.Instance.Load(fileName);
            }
            else
            {
                Singleton<Tutorial>.Instance.tutorailEnabled = tutorail;
                Singleton<MoneyManager>.Instance.SandboxMode = creativeMode;
                if(scenario != null && scenario.textAsset != null)
                {
                    Singleton<PersistentStorage>.Instance.LoadScenario(scenario.textAsset);
                }
            }

            // The scenario is handed over for both saved and new games, and its fences setting is
            // copied to the grid.
            if (scenario != null)
            {
                Singleton<ScenarioManager>.Instance.currentScenario = scenario;
                Singleton<Grid>.Instance.disableFences = Singleton<ScenarioManager>.Instance.currentScenario.disableFences;
            }

        }

        FinishLoading(operation);
    }

    void FinishLoading(AsyncOperation operation)
    {
        cam.SetActive(false);
    }

    List<AsyncOperation> currentUnloading = new List<AsyncOperation>();

    void UnloadAllScenesExcept(string sceneName)
    {
        int count = SceneManager.sceneCount;
        for (int i = 0; i < count; i++)
        {
            Scene scene = SceneManager.GetSceneAt(i);
            if (scene.name != sceneName)
            {
                currentUnloading.Add(SceneManager.UnloadSceneAsync(scene));
            }
        }
    }

    bool UnloadingFinished()
    {
        // True when every recorded unload has finished; with nothing recorded it is true at once.
        bool result = true;
        for (int i = 0; i < currentUnloading.Count; i++)
        {
            if (!currentUnloading[i].isDone)
            {
                result = false;
                break;
            }
        }

        return result;
    }
}
