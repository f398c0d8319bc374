/*
 * Opens the info panel for its assigned TutorialInfo asset whenever Activate is called.
 */
using UnityEngine;

public class TutorialInfoActivator : MonoBehaviour
{
    [SerializeField] private TutorialInfo tutorial;

    public void Activate()
    {
        TutorialInfoManager.Instance.ActivateTutorial(tutorial);
    }
}
