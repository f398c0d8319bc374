/// <summary>
/// The kinds of condition that can be checked, one per member.
/// </summary>
public enum ConditionType
{
    HasItem,
    QuestCompleted,
    CustomFlag,
    StatComparison
}
