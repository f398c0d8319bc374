using UnityEngine;

/// <summary>
/// The mark over a quest point: can start, can finish, or nothing.
/// </summary>
public class QuestIcon : MonoBehaviour
{
    [SerializeField] private GameObject canStartIcon;
    [SerializeField] private GameObject canFinishIcon;

    public void SetState(QuestState newState, bool startPoint, bool finishPoint)
    {
        SetIcon(canStartIcon, newState == QuestState.CAN_START && startPoint);
        SetIcon(canFinishIcon, newState == QuestState.CAN_FINISH && finishPoint);
    }

    private void SetIcon(GameObject icon, bool shown)
    {
        if (icon != null)
            icon.SetActive(shown);
    }
}
