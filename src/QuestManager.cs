/*
 * Holds every quest loaded from the Quests resources folder in a map keyed by quest id, and drives
 * each quest through its states in answer to quest events. Awake builds the map, restoring saved
 * state when loadQuestState is set and save data exists. Start then creates steps for in-progress
 * quests and broadcasts each quest's state. Update polls locked quests each frame and opens them
 * once level and prerequisites are met. Start, advance, finish, step-state and track events arrive
 * through handlers subscribed in OnEnable, and state changes go through ChangeQuestState so
 * listeners such as quest points hear of them.
 */
using System.Collections.Generic;
using UnityEngine;
public class QuestManager : Singleton<QuestManager>
{
    [Header("Config")]
    [SerializeField] private bool loadQuestState;

    /// <summary>
    /// Keyed by QuestInfoSO id and replaced wholesale by Init, so a dictionary obtained earlier
    /// from GetQuestMap keeps the old quests.
    /// </summary>
    private Dictionary<string, Quest> questMap;

    protected override void Awake()
    {
        base.Awake();
        // Built in Awake so that QuestPoint.Start, which reads the map, finds it ready.
        questMap = CreateQuestMap();

    }
    //Expose this to the Load Save Data as it requires to be Load on the  load data stage because ather wise Settings Stage is require it empty before Quest Are loded
    public void Init()
    {
        // This replaces the whole map, so any in-memory quest progress not yet saved is discarded;
        // the old steps go and the loaded quests start theirs as in Start.
        foreach (Quest quest in questMap.Values)
            quest.ClearQuestSteps();
        questMap = CreateQuestMap();
        // Reuses Start to create steps for in-progress quests and rebroadcast every state for the
        // newly loaded map.
        Start();
    }
    /// <summary>
    /// Returns the live dictionary, not a copy; callers index it by quest id.
    /// </summary>
    public Dictionary<string,Quest> GetQuestMap()
    {
        return questMap;
    }
    private void OnEnable()
    {
        // Assumes the GameEventsManager singleton already exists when this component is enabled.
        Singleton<GameEventsManager>.Instance.questEvents.onStartQuest += StartQuest;
        Singleton<GameEventsManager>.Instance.questEvents.onAdvanceQuest += AdvanceQuest;
        Singleton<GameEventsManager>.Instance.questEvents.onFinishQuest += FinishQuest;
        Singleton<GameEventsManager>.Instance.questEvents.onQuestStepStateChange += QuestStepStateChange;
        Singleton<GameEventsManager>.Instance.questEvents.onTrackQuest += TrackQuest;
    }
    private void OnDisable()
    {
        Singleton<GameEventsManager>.Instance.questEvents.onStartQuest -= StartQuest;
        Singleton<GameEventsManager>.Instance.questEvents.onAdvanceQuest -= AdvanceQuest;
        Singleton<GameEventsManager>.Instance.questEvents.onFinishQuest -= FinishQuest;
        Singleton<GameEventsManager>.Instance.questEvents.onQuestStepStateChange -= QuestStepStateChange;    
        Singleton<GameEventsManager>.Instance.questEvents.onTrackQuest -= TrackQuest;
    }
    private void Start()
    {
        // Every quest's state is broadcast, not only in-progress ones, so listeners can sync their
        // icons on startup.
        foreach (Quest quest in questMap.Values)
        {
            if (quest.state==QuestState.IN_PROGRESS)
            {
                // Only in-progress quests get their step objects, created under this manager's
                // transform.
                quest.InitializeQuest(transform);
            }
            Singleton<GameEventsManager>.Instance.questEvents.QuestStateChange(quest);
        }
    }
    private void ChangeQuestState(string id, QuestState state)
    {
        Quest quest = GetQuestByID(id);
        quest.state = state;
        Singleton<GameEventsManager>.Instance.questEvents.QuestStateChange(quest);
    }

    /// <summary>
    /// A quest qualifies only if the player unit's level is at least levelRequirement and every
    /// prerequisite quest is FINISHED; for example, level 4 against a requirement of 5 fails
    /// whatever the prerequisites.
    /// </summary>
    private bool CheckRequirementsMet(Quest quest)
    {
        bool meetRequirents = true;
        if(Singleton<Player>.Instance.AllyParty.PlayerUnit.UnitLevel < quest.info.levelRequirement)
        {
            meetRequirents=false;   
        }
        foreach(QuestInfoSO prerequisiteQuestInfo in quest.info.questPrerequisites)
        {
            if (GetQuestByID(prerequisiteQuestInfo.id).state != QuestState.FINISHED)
            {
                meetRequirents=false;
                // One unfinished prerequisite is enough, so the scan stops there.
                break;
            }
        }
        return meetRequirents;
    }

    /// <summary>
    /// Polled every frame. Only REQUIREMENT_NOT_MET quests are rechecked, and a quest that passes
    /// moves to CAN_START once, after which it is no longer polled.
    /// </summary>
    private void Update()
    {
        foreach(Quest quest in questMap.Values)
        {
            if(quest.state== QuestState.REQUIREMENT_NOT_MET)
            {
                if (CheckRequirementsMet(quest))
                {
                    ChangeQuestState(quest.info.id, QuestState.CAN_START);
                }
            }
        }
    }

    /// <summary>
    /// Only FINISHED quests are refused here, so the CAN_START check is left to callers such as
    /// QuestPoint. Steps are created before the state changes, so listeners see IN_PROGRESS with
    /// steps already in place.
    /// </summary>
    private void StartQuest(string id)
    {
        Quest quest = GetQuestByID(id);
        if (quest.state==QuestState.FINISHED)
        {
            return;
        }
        quest.InitializeQuest(transform);
        ChangeQuestState(quest.info.id, QuestState.IN_PROGRESS);
    }
    /// <summary>
    /// When MoveToNextStep reports false nothing happens. Otherwise the next step is spawned, or,
    /// if none remains, the steps are cleared and the quest becomes CAN_FINISH.
    /// </summary>
    private void AdvanceQuest(string id)
    {
        Quest quest = GetQuestByID(id);
        if (!quest.MoveToNextStep())
        {
            return;
        }
        if (quest.CurrentStepExists())
        {
            quest.InstantiateCurrentQuestStep(transform);
        }
        else
        {
            quest.ClearQuestSteps();
            ChangeQuestState(id, QuestState.CAN_FINISH);
        }
    }
    /// <summary>
    /// A quest finished while a step is still current is marked FAILED and gets no rewards.
    /// Otherwise rewards are claimed before FINISHED is broadcast. A repeat call on a finished
    /// quest does nothing.
    /// </summary>
    private void FinishQuest(string id)
    {
        Quest quest = GetQuestByID(id);
        if (quest.state == QuestState.FINISHED)
        {
            return;
        }
        if (quest.CurrentStepExists())
        {
            ChangeQuestState(id,QuestState.FAILED);
            quest.DestroyAllQuestSteps();
        }
        else
        {
            quest.DestroyAllQuestSteps();
            ClaimRewards(quest);
            ChangeQuestState(id, QuestState.FINISHED);
        }
    }

    /// <summary>
    /// Forwards the current step's status only for the tracked quest, and only while it has a
    /// current step.
    /// </summary>
    public void QuestStepStatusUpdate(string id)
    {
        Quest quest = GetQuestByID(id);
        if (!quest.isTracked)
        {
            return;
        }
        if (quest.CurrentStepExists())
        {
            Singleton<GameEventsManager>.Instance.questEvents.TrackedQuestStepStatusChange(quest.GetCurrentStepStatus());
        }
    }

    /// <summary>
    /// Tracks the matching quest and untracks every other one, so at most one quest is tracked
    /// afterwards; an unknown id untracks them all.
    /// </summary>
    private void TrackQuest(string id)
    {
        foreach(Quest quest in questMap.Values)
        {
            if (quest.info.id==id)
            {
                quest.SetTracked(true);
            }
            else
            {
                quest.DisableTracked();
            }
        }
    }
    /// <summary>
    /// Experience goes to the player unit, and each item reward is added one unit per call: Count 3
    /// gives three AddItem(item, 1) calls, and Count 0 adds nothing.
    /// </summary>
    private void ClaimRewards(Quest quest)
    {
        Singleton<Player>.Instance.AllyParty.PlayerUnit.AddExp(quest.info.experienceReward);

        for (int i=0; i<quest.info.itemsReward.Length;i++)
        {
            for(int j=0; j<quest.info.itemsReward[i].Count;j++)
            {
                Singleton<Inventory>.Instance.AddItem(quest.info.itemsReward[i].item, 1);
            }
        }
    }
    
    /// <summary>
    /// Stores the step's state, then rebroadcasts the quest with its current state so listeners
    /// refresh even when the state value is unchanged.
    /// </summary>
    private void QuestStepStateChange(string id, int stepIndex, QuestStepState questStepState,bool failStep)
    {
        Quest quest = GetQuestByID(id);
        quest.StoreQuestStepState(questStepState, stepIndex,failStep);
        ChangeQuestState(id, quest.state);
    }
    /// <summary>
    /// Each asset found is turned into a Quest by LoadQuest, so saved progress is applied while the
    /// map is built.
    /// </summary>
    private Dictionary<string, Quest> CreateQuestMap()
    {
        QuestInfoSO[] allQuests = Resources.LoadAll<QuestInfoSO>("Quests");

        Dictionary<string,Quest> idToQuestMap=new Dictionary<string,Quest>();    
        foreach(QuestInfoSO questInfo in allQuests)
        {
            if (idToQuestMap.ContainsKey(questInfo.id))
            {
                Debug.LogWarning("Dublicate ID fount when creating quest map: " + questInfo.id);
                // The first quest with the id is kept.
                continue;
            }
            idToQuestMap.Add(questInfo.id, LoadQuest(questInfo));
        }
        return idToQuestMap;
    }
    private Quest GetQuestByID(string id)
    {
        Quest quest = questMap[id];
        if (quest == null)
        {
            Debug.LogError("ID not found in the Quest map: " + id);
        }
        return quest;
    }

    /// <summary>
    /// Starts from a fresh quest and replaces it with saved data only when save data exists,
    /// loadQuestState is on and quest data is present.
    /// </summary>
    private Quest LoadQuest(QuestInfoSO questInfo)
    {
        Quest quest = new Quest(questInfo);
        bool getLoadDate = Singleton<SaveManager>.Instance.GetGameData() != null;
        if (getLoadDate && loadQuestState && Singleton<SaveManager>.Instance.GetGameData().GameQuestsData != null)
        {
            string[] QuestDataArray = Singleton<SaveManager>.Instance.GetGameData().GameQuestsData.questsData;
            string[] QuestKeys = Singleton<SaveManager>.Instance.GetGameData().GameQuestsData.questKeyID;

            // questsData and questKeyID are parallel arrays matched by index. If an id appears
            // more than once the last match wins, and a quest with no saved entry keeps its fresh
            // state.
            for (int i=0; i < QuestDataArray.Length; i++)
            {
                if (QuestKeys[i]==questInfo.id)
                {
                    QuestData questData = JsonUtility.FromJson<QuestData>(QuestDataArray[i]);
                    quest = new Quest(questInfo, questData.state, questData.questStepIndex, questData.questStepStates);
                    quest.isTracked = questData.IsTracked;
                }
            }
        }
        return quest;
    }

    /// <summary>
    /// Scans by id rather than indexing the map, so an unknown id returns false.
    /// </summary>
    public bool IsQuestCompleted(string QuestID)
    {
        foreach(Quest quest in questMap.Values)
        {
            if (quest.info.id==QuestID)
            {
                if(quest.state==QuestState.FINISHED)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }
}
