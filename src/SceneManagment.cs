using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by build index, behind the black transition when there is one, saving the game
/// scene that is left first, since the next scene's load applies the save.
/// </summary>
public class SceneManagment : Singleton<SceneManagment>
{
    public void LoadScene(int index)
    {
        if (FindObjectOfType<SceneMapData>() != null)
            SaveManager.Instance.Save();

        TransitionImage transition = TransitionImage.Instance;
        if (transition == null)
        {
            SceneManager.LoadScene(index);
            return;
        }

        // The scene changes when the transition covers the screen.
        transition.SetEvent(() => SceneManager.LoadScene(index));
        transition.StartAnimation("BlackTransition");
    }
}
