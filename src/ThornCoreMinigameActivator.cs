/*
 * Starts a named minigame from the scene: freezes the player, serializes the inspector settings to
 * JSON for the minigame to parse, and fires onCompleteMinigame on completion.
 */
using UnityEngine;
using UnityEngine.Events;

public class ThornCoreMinigameActivator : MonoBehaviour
{
    [SerializeField] private string minigameName;
    [SerializeField] private ThornCoreMinigame.ThornMinigameSettings settings;
    [SerializeField] private UnityEvent onCompleteMinigame;
    public void StartMinigame()
    {
        PlayerController.Instance.SetState(PlayerControllerState.Wait);
        MinigameManager.Instance.StartMinigame(minigameName,
            () => { onCompleteMinigame.Invoke(); }
            ,JsonUtility.ToJson(settings));
    }
}
