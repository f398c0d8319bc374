/*
 * ScriptableObject asset, created from the Quest menu, offering StartQuest for a quest info asset.
 */
using UnityEngine;



[CreateAssetMenu(fileName = "QuestStepEvents", menuName = "Quest/QuestStepEvents")]
public class QuestStepEvents : ScriptableObject
{
    public void StartQuest(QuestInfoSO questSO)
    {
        FindObjectOfType<QuestManager>();

    }
}
