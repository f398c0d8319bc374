/*
 * Ends the run: it pauses game time, deletes saved data and shows the game-over panel.
 */
using UnityEngine;

public class Gameover : Singleton<Gameover>
{
    [SerializeField] private GameObject gameoverPanel;

    public void SetGameover()
    {
        Time.timeScale = 0f;

        SaveSystem.DeleteData();

        gameoverPanel.SetActive(true);
    }
}
