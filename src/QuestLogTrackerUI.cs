/*
 * Shows the tracked quest step's status text and hides the tracker when that text is empty.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestLogTrackerUI : MonoBehaviour
{
    [Header("Components")]

    [SerializeField] private GameObject trackerObject;
    [SerializeField] private TextMeshProUGUI questTrackerText;


    /// <summary>
    /// Subscribing on enable and removing on disable leaves no handler attached while the component
    /// is disabled.
    /// </summary>
    void OnEnable()
    {
        Singleton<GameEventsManager>.Instance.questEvents.onTrackedQuestStepStatusChange += QuestStatusChange;
    }
    void OnDisable()
    {
        Singleton<GameEventsManager>.Instance.questEvents.onTrackedQuestStepStatusChange -= QuestStatusChange;
    }

    void QuestStatusChange(string status)
    {
        questTrackerText.text = status;

        if (questTrackerText.text == string.Empty) { trackerObject.SetActive(false);return;}
        trackerObject.SetActive(true);
    }
}
