/*
 * Lets a scene object start or finish one configured quest when activated, and mirrors that
 * quest's state onto an optional child icon. The quest id is cached in Awake and the initial state
 * is read from QuestManager's map in Start. After that, quest state change events keep the cached
 * state current. Start and finish requests go out as events rather than as direct calls to the
 * manager.
 */
using UnityEngine;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.Localization.Components;
//This is the quest giver and quest delisgar script

public class QuestPoint : MonoBehaviour
{
    [Header("Config")]
    [SerializeField] private bool startPoint = true;
    [SerializeField] private bool finishPoint = true;

    [SerializeField] private bool AutoTrack = true;

    private string questID;
    private QuestState currentQuestState;
    private QuestIcon questIcon;

    [Header("Quest")]
    [SerializeField]private QuestInfoSO questInfoForPoint;

    
    private void Awake()
    {
        questID = questInfoForPoint.id;
        questIcon = GetComponentInChildren<QuestIcon>();
    }
    private void Start()
    {
        // Relies on QuestManager having built its map in its Awake, before any Start runs.
        currentQuestState = Singleton<QuestManager>.Instance.GetQuestMap()[questID].state;
    }
    private void OnEnable()
    {
        Singleton<GameEventsManager>.Instance.questEvents.onQuestStateChange += QuestStateChange;
    }
    private void OnDisable()
    {
        Singleton<GameEventsManager>.Instance.questEvents.onQuestStateChange -= QuestStateChange;
    }
    /// <summary>
    /// Acts only in CAN_START or CAN_FINISH, and only if this point is set up as a start or a
    /// finish point respectively.
    /// </summary>
    public void OnActivatePoint()
    {
        if (currentQuestState.Equals(QuestState.CAN_START) && startPoint)
        {
            StartQuest();
        }
        else if (currentQuestState.Equals(QuestState.CAN_FINISH) && finishPoint)
        {
            FinishQuest();
        }
    }
    public void StartQuest()
    {
        Singleton<GameEventsManager>.Instance.questEvents.StartQuest(questID);
        // Tracking is requested after the start event, so the quest is tracked once it has begun.
        if (AutoTrack == true)
        {
            Singleton<GameEventsManager>.Instance.questEvents.TrackQuest(questID);
        }
    }
    public void FinishQuest()
    {
        Singleton<GameEventsManager>.Instance.questEvents.FinishQuest(questID);
    }

    private void QuestStateChange(Quest quest)
    {
        //We Check If Both QuestID Match
        if (quest.info.id.Equals(questID)) 
        {
            currentQuestState = quest.state;
            //Then we must also Check if Quest Icon is set to null cause Trigger have no QuestIcon
            if (questIcon != null)
            {
                questIcon.SetState(currentQuestState, startPoint, finishPoint);
            }
        }
    }
}
