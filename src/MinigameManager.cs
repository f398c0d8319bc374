/*
 * Starts and ends minigames behind a black screen transition. A caller picks a minigame by name,
 * and the manager plays the transition. In the callback given to TransitionImage, it puts the
 * player controller in Wait and starts the game with its completion action and settings string.
 * Ending reverses this, restoring Walk before running the caller's action.
 */
using UnityEngine.Events;
using UnityEngine;
using System;

public abstract class Minigame : MonoBehaviour
{
    public string MinigameName;
    public GameObject UIObject;
    public Action OnCompleteAction;
    public abstract void StartMinigame(Action OnCompleteMinigame, string settings);
    public abstract void RestartMinigame();
    public abstract void CloseMinigame();
}

public class MinigameManager : Singleton<MinigameManager>
{
    [SerializeField] Minigame[] minigames;

    public void StartMinigame(string gameName, Action OnCompleteMinigame, string minigameSettings = "")
    {
        foreach (var game in minigames)
        {
            // Every entry whose name matches is started; with no match nothing happens.
            if (game.MinigameName == gameName)
            {
                StartMinigame(game, OnCompleteMinigame, minigameSettings);
            }
        }
    }

    private void StartMinigame(Minigame game, Action OnCompleteMinigame, string minigameSettings)
    {
        TransitionImage.Instance.StartAnimation("BlackTransition");
        TransitionImage.Instance.SetEvent(() =>
        {
            PlayerController.Instance.SetState(PlayerControllerState.Wait);
            game.StartMinigame(() => OnCompleteMinigame(), minigameSettings);
        });
    }
    public void EndMinigame(Action OnEndMinigame)
    {
        TransitionImage.Instance.StartAnimation("BlackTransition");
        TransitionImage.Instance.SetEvent(() =>
        {
            PlayerController.Instance.SetState(PlayerControllerState.Walk);
            OnEndMinigame();
        });
    }
}
