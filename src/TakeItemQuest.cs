/*
 * Counts collected items of one ItemData and finishes the quest step when the total reaches
 * itemCollectedToComplete. Awake seeds the counter from what the inventory already holds. Start
 * publishes that state and finishes at once if it is already enough, and later inventory take
 * events add to it. The count is stored as a decimal string state, which also refreshes the marker
 * description, and GetStatus renders it as localized progress.
 */
using UnityEngine;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

public class TakeItemQuest : QuestStep
{
    [SerializeField] private ItemData needItemData;
    [SerializeField] private int itemCollectedToComplete = 5;
    private int itemCollected;

    private ItemDatabase database;
    private void OnEnable()
    {
        GameEventsManager.Instance.inventoryEvents.onItemTaked += ItemTaked;
    }
    private void OnDisable()
    {
        GameEventsManager.Instance.inventoryEvents.onItemTaked -= ItemTaked;
    }
    void Awake()
    {
        database = Inventory.Instance.GetDatabase();
        // Items held before the step starts count: with 7 held and the default target of 5, Start
        // finishes the step.
        int count = Inventory.Instance.GetItemCount(needItemData.Id);
        if (count > 0)
        {
            itemCollected = count;
        }
    }
    private void Start()
    {
        UpdateState();
        if (itemCollected >= itemCollectedToComplete)
        {

            FinishQuestStep();
        }
    }

    private void ItemTaked(ItemData data, int count)
    {
        if (data.Id == needItemData.Id)
        {
            // Adds the taken quantity rather than one per event, so taking 3 and then 2 reaches 5.
            itemCollected += count;
            UpdateState();
        }
        if (itemCollected >= itemCollectedToComplete)
        {

            FinishQuestStep();
            UpdateState();
        }
    }

    public override void UpdateState()
    {
        string state = itemCollected.ToString();
        ChangeState(state);
        onQuestStepStatusChange();
        UpdateMarkerDescription(state);
    }
    protected override void SetQuestStepState(string state)
    {
        // The saved value replaces the current count rather than adding to it.
        itemCollected = int.Parse(state);
        if (itemCollected >= itemCollectedToComplete)
        {

            FinishQuestStep();
        }
        UpdateState();
    }
    public override string GetStatus(string state)
    {
        database = Inventory.Instance.GetDatabase();
        var collectedIntVariable = new IntVariable();
        collectedIntVariable.Value = (int.Parse(state));
        var toCollectedIntVariable = new IntVariable();
        toCollectedIntVariable.Value = itemCollectedToComplete;
        stepDescription["itemCollected"] = collectedIntVariable;
        stepDescription["itemCollectedToComplete"] = toCollectedIntVariable;
        // Items is indexed by the item's Id, so the database needs an entry under that Id.
        stepDescription["itemName"] = database.items[needItemData.Id].NameLocalizedString;

        return stepDescription.GetLocalizedString();
    }
}
