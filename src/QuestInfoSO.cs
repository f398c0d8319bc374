using UnityEngine;
using UnityEngine.Localization;

/// <summary>
/// A quest's definition, loaded from Resources/Quests; id is the key in QuestManager's map.
/// </summary>
[CreateAssetMenu(fileName = "QuestInfoSO", menuName = "Quest/QuestInfoSO")]
public class QuestInfoSO : ScriptableObject
{
    [Header("General")]
    public string id;
    public string displayName;
    public LocalizedString localizedString = new LocalizedString();

    [Header("Requirements")]
    public int levelRequirement;
    public QuestInfoSO[] questPrerequisites = new QuestInfoSO[0];

    [Header("Steps")]
    // Done one after another.
    public GameObject[] questStepPrefabs = new GameObject[0];
    // Run beside the steps from the start; finishing one fails the quest.
    public GameObject[] failQuestStepPrefabs = new GameObject[0];

    [Header("Rewards")]
    public int experienceReward;
    public ItemQuestReward[] itemsReward = new ItemQuestReward[0];
}
