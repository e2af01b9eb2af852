/*
 * Checks the path from launch to play: the game boots to the persistent and main menu scenes, and
 * after a new game and 60 seconds the Level scene is active among two, the HUD shows 1000 money
 * and the first month, and nothing is logged.
 */
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void LaunchShowsTheMenuAndNewGameLoadsTheLevel()
    {
        using (var world = new GameWorld())
        {
            Assert.Equal(new[] { "PresistantScene", "MainMenu" }, new[] { SceneManager.GetSceneAt(0).name, SceneManager.GetSceneAt(1).name });

            world.StartNewGame();
            world.Seconds(60);

            Assert.Equal(2, SceneManager.sceneCount);
            Assert.Equal("Level", SceneManager.GetActiveScene().name);
            Assert.Equal("1000 $", world.Text("Canvas/HUD/Money"));
            Assert.Equal("一月", world.Text("Canvas/HUD/Date/Month"));
            Assert.NotNull(GameManager.Instance);
            Assert.Equal("", world.Errors);
        }
    }
}
