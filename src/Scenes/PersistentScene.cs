using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scene 0 "PresistantScene": the GameManager with its loading camera and the two loading faders,
/// Audio and the EventSystem. It stays loaded while the menu and the level are loaded and unloaded
/// additively on top of it. PersistentStorage is in the level, so a new game does not keep the file
/// name of the game loaded before it.
/// </summary>
public static class PersistentScene
{
    public static void Build()
    {
        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("Audio", typeof(Audio));

        GameObject cam = new GameObject("LoadingCamera", typeof(Camera));
        cam.SetActive(false);

        GameObject canvas = new GameObject("LoadingCanvas", typeof(Canvas));
        Fader loadingScreen = CreateFader<Image>("LoadingScreen", canvas.transform, Color.black);
        Fader loadingText = CreateFader<Text>("LoadingText", canvas.transform, Color.white);
        loadingText.GetComponent<Text>().text = "Loading...";

        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.cam = cam;
        manager.loadingScreen = loadingScreen;
        manager.loadingText = loadingText;
    }

    /// <summary>
    /// A transparent graphic with a Fader. fadeSpeed is a private serialized field, set as the
    /// inspector would.
    /// </summary>
    static Fader CreateFader<T>(string name, Transform parent, Color color) where T : MaskableGraphic
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<T>().color = new Color(color.r, color.g, color.b, 0f);
        Fader fader = go.AddComponent<Fader>();
        GameAssets.SetField(fader, "fadeSpeed", 2f);
        return fader;
    }
}
