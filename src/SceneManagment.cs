using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by build index, behind the black transition when there is one.
/// </summary>
public class SceneManagment : Singleton<SceneManagment>
{
    public void LoadScene(int index)
    {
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
