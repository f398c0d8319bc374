/*
 * Forwards a game-over request to the single Gameover instance.
 */
using UnityEngine;

public class GameoverSetter : MonoBehaviour
{
    public void SetGameover()
    {
        Singleton<Gameover>.Instance.SetGameover();
    }
}
