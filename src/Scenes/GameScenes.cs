using UnityEngine.SceneManagement;

/// <summary>
/// The project's three scenes (Unity's build settings): build index 0 the persistent scene, 1 the
/// main menu, 2 the level. There are no scene files; each scene is built by code registered with the
/// stand-in's SceneManager.RegisterScene.
/// </summary>
public static class GameScenes
{
    public static void Register()
    {
        // The persistent scene keeps this spelling: GameManager unloads every scene but the one of
        // this exact name.
        SceneManager.RegisterScene(0, "PresistantScene", PersistentScene.Build);
        SceneManager.RegisterScene(1, "MainMenu", MainMenuScene.Build);
        SceneManager.RegisterScene(2, "Level", LevelScene.Build);
    }
}
