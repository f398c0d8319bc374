/*
 * Tests that a bootstrap object instantiates the game-root prefab and loads the scene whose build
 * index is saved under "LoadedScene" in PlayerPrefs. It also checks that a second bootstrap does
 * not create another root while the first lives. The helpers build the prefab and the bootstrap
 * object through EngineLoop, and frames are then run so their lifecycle methods execute.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootstrapTests : GameTest
{
    private static void BuildBootstrapScene(GameObject gameRoot)
    {
        // Deferred so the components start inside the engine loop; the prefab field is set before
        // the scene loader component is added.
        EngineLoop.Deferred(() =>
        {
            GameObject bootstrap = new GameObject("Bootstrap");
            Set(bootstrap.AddComponent<BootstrapManager>(), "gameRootPrefab", gameRoot);
            bootstrap.AddComponent<BootstrapSceneLoader>();
        });
    }

    /// <summary>
    /// The game-root prefab carries the game, events and scene managers; the test counts
    /// GameManager instances to detect duplicate roots.
    /// </summary>
    private static GameObject GameRootPrefab() => EngineLoop.Asset(() =>
    {
        GameObject root = new GameObject("GameRoot");
        root.AddComponent<GameManager>();
        root.AddComponent<GameEventsManager>();
        root.AddComponent<SceneManagment>();
        return root;
    });

    [Fact]
    public void StartCreatesTheGameRootOnceAndLoadsTheSavedScene()
    {
        SceneManager.AddToBuildList("Village", () => new GameObject("Village"));
        SceneManager.AddToBuildList("Forest", () => new GameObject("Forest"));
        // Saved index 1 selects "Forest", the second scene registered above.
        PlayerPrefs.SetInt("LoadedScene", 1);
        GameObject prefab = GameRootPrefab();

        BuildBootstrapScene(prefab);
        // Three frames let the bootstrap create the root and the scene load finish before the
        // assertions.
        EngineLoop.RunFrames(3);

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("Forest", SceneManager.GetActiveScene().name);
        Assert.Single(Object.FindObjectsOfType<GameManager>());

        // A second bootstrap while the game root lives creates none.
        BuildBootstrapScene(prefab);
        EngineLoop.RunFrames(3);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
    }
}
