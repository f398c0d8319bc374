/*
 * On Start, if a GameManager instance exists, passes the int stored under the LoadedScene
 * PlayerPrefs key (0 when the key is absent) to SceneManagment.LoadScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BootstrapSceneLoader : MonoBehaviour
{
    [SerializeField] private string mainMenuSceneName = "MainMenu";

    private void Start()
    {

        if (Singleton<GameManager>.Instance != null)
        {
            Debug.Log(PlayerPrefs.GetInt("LoadedScene"));
            Singleton<SceneManagment>.Instance.LoadScene(PlayerPrefs.GetInt("LoadedScene"));
        }
    }
}
