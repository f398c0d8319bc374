// The host's part: what the Unity player does for the first scene. Prefabs and scenes are engine
// assets, so the game root prefab, the bootstrap scene and the build list are made here in code.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        GameObject gameRoot = EngineLoop.Asset(BuildGameRoot);
        SceneManager.AddToBuildList("World", () => new GameObject("World"));

        // The first scene: BootstrapManager makes the game root, BootstrapSceneLoader loads the
        // scene saved under "LoadedScene" (0 on a first start).
        EngineLoop.Deferred(() =>
        {
            GameObject bootstrap = new GameObject("Bootstrap");
            EngineLoop.SetField(bootstrap.AddComponent<BootstrapManager>(), "gameRootPrefab", gameRoot);
            bootstrap.AddComponent<BootstrapSceneLoader>();
        });

        EngineLoop.RunSeconds(2f);
        Debug.Log("Active scene: " + SceneManager.GetActiveScene().buildIndex + " " + SceneManager.GetActiveScene().name);
        Debug.Log("Game root alive: " + (GameManager.Instance != null));
    }

    private static GameObject BuildGameRoot()
    {
        GameObject root = new GameObject("GameRoot");
        root.AddComponent<GameManager>();
        root.AddComponent<GameEventsManager>();
        root.AddComponent<SceneManagment>();
        root.AddComponent<SaveManager>();

        // The black transition: its clip calls TransitionImage.InvokeEvent when the screen is covered.
        GameObject transition = new GameObject("Transition");
        transition.transform.SetParent(root.transform, false);
        Animator animator = transition.AddComponent<Animator>();
        AnimationClip clip = new AnimationClip { name = "BlackTransition", length = 1f };
        clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "InvokeEvent" });
        animator.AddClip("BlackTransition", clip);
        EngineLoop.SetField(transition.AddComponent<TransitionImage>(), "animator", animator);
        return root;
    }
}
