/*
 * Counts kills of one configured unit type, reported by the battle kill event, and finishes the
 * quest step once the count reaches UnitKillToComplete. The count is kept as a decimal string
 * state through ChangeState, restored by SetQuestStepState and shown as localized progress by
 * GetStatus. OnEnable subscribes to the event, Awake fetches the units database and Start
 * publishes the initial state.
 */
using UnityEngine;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

public class KillQuest : QuestStep
{
    [SerializeField]  private UnitData unit;
    [SerializeField] private int UnitKillToComplete = 5;
    private int UnitKilled;
    [SerializeField]
    private UnitsDatabase database;
    private void OnEnable()
    {
        GameEventsManager.Instance.battleEvents.onUnitKilled += UnitKill;
    }
    private void OnDisable()
    {
        GameEventsManager.Instance.battleEvents.onUnitKilled -= UnitKill;
    }
    void Awake()
    {
        database = Player.Instance.unitsDatabase;
    }
    private void Start()
    {
        UpdateState();
    }

    private void UnitKill(Unit killedUnit)
    {
        if (killedUnit.UnitID == unit.UnitID)
        {
            UnitKilled++;
            UpdateState();
        }
        // Checked after every kill event, not only after matching kills.
        if (UnitKilled >= UnitKillToComplete)
        {
            
            FinishQuestStep();
            UpdateState();

        }
    }

    public override void UpdateState()
    {
        string state = UnitKilled.ToString();
        ChangeState(state);
        onQuestStepStatusChange();
    }
    protected override void SetQuestStepState(string state)
    {
        // int.Parse throws on a non-numeric state; a saved "5" with the default target of 5
        // finishes the step at once.
        UnitKilled = int.Parse(state);
        
        if (UnitKilled >= UnitKillToComplete)
        {

            FinishQuestStep();
        }
        UpdateState();
    }
    public override string GetStatus(string state)
    {

        database = Player.Instance.unitsDatabase;
        var killedIntVariable = new IntVariable();
        killedIntVariable.Value = int.Parse(state);
        var toKillIntVariable = new IntVariable();
        toKillIntVariable.Value = UnitKillToComplete;


        stepDescription["killed"] = killedIntVariable;
        stepDescription["killedToComplete"] = toKillIntVariable;
        // Units is indexed by the unit's UnitID, so the database needs an entry under that ID.
        stepDescription["unitName"] = database.Units[unit.UnitID].UnitNameString;

        
        return stepDescription.GetLocalizedString();
    }
}
