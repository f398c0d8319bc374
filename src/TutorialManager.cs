/*
 * Holds the tutorials list and the single flag telling whether any tutorial is running, which
 * Tutorial sets on start and end.
 */
using UnityEngine;

public class TutorialManager : Singleton<TutorialManager>
{
    [SerializeField] private Tutorial[] tutorials;
    public bool PlayerInTutorial { get; private set; }
    public Tutorial[] getTutorials() => tutorials;
    public void SetPlayerInTutorialState(bool state)
    {
        PlayerInTutorial = state;
    }
}
