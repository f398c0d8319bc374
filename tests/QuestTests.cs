/*
 * Drives quests built in code from QuestInfoSO assets and step prefabs through the QuestManager. A
 * quest point starts each quest, game events and scene triggers finish its steps, and the tests
 * read the quest state, tracker text and point icons. Step makes each step prefab as an asset with
 * a localized description, Quest gathers the step prefabs, Point places the quest point with its
 * start and finish icons, and Touch fakes the hero entering a step's trigger. BuildWorld gets
 * every quest before Point is called and before the first frames run.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ULS = UnityEngine.Localization.LocalizedString;

public class QuestTests : StoryWorld
{
    /// <summary>
    /// The optional setup runs on the new component before the prefab is returned, which is how
    /// each test sets a step's private fields.
    /// </summary>
    private static GameObject Step<T>(string text, Action<T> setup = null) where T : QuestStep => EngineLoop.Asset(() =>
    {
        T step = new GameObject(typeof(T).Name).AddComponent<T>();
        Set(step, "stepDescription", new ULS("Quests", text));
        setup?.Invoke(step);
        return step.gameObject;
    });

    /// <summary>
    /// part marks the talk as one piece of a MultiplyedQuestStep rather than a step of its own.
    /// </summary>
    private static GameObject TalkStep(string id, bool part = false) =>
        Step<TalkQuestStep>("talk", s => { s.talkID = id; s.isMultiplyedQuest = part; s.ObjectString = new ULS("Quests", id); });

    private static QuestInfoSO Quest(string id, int level, params GameObject[] steps)
    {
        QuestInfoSO info = Asset<QuestInfoSO>();
        info.id = id;
        info.levelRequirement = level;
        info.questStepPrefabs = steps;
        return info;
    }

    private static QuestPoint Point(QuestInfoSO info)
    {
        QuestPoint point = null;
        EngineLoop.Deferred(() =>
        {
            // The point is kept across scene loads so the visit step's scene change does not
            // remove it.
            point = Set(new GameObject("Point").AddComponent<QuestPoint>(), "questInfoForPoint", info);
            UnityEngine.Object.DontDestroyOnLoad(point);
            QuestIcon icon = Add<QuestIcon>("Icon", point);
            // The icon's children are Start at index 0 and Finish at index 1, which is how
            // IconShown reads them.
            foreach (string name in new[] { "Start", "Finish" })
                Set(icon, "can" + name + "Icon", Add<Transform>(name, icon).gameObject);
        });
        return point;
    }

    private static bool IconShown(QuestPoint point, int i) => point.transform.GetChild(0).GetChild(i).gameObject.activeSelf;

    private static QuestState State(string id) => QuestManager.Instance.GetQuestMap()[id].state;

    /// <summary>
    /// Sends the trigger message with the hero's collider, as if the hero had walked into the step.
    /// </summary>
    private void Touch<T>(T step) where T : Component => step.gameObject.SendMessage("OnTriggerEnter2D", Hero.GetComponent<Collider2D>());

    [Fact]
    public void QuestPointStartsAQuestWhoseStepsAdvanceItToAPaidFinish()
    {
        // The null entry sits between the two parts, yet the test still expects exactly two talk
        // steps to appear.
        GameObject parts = Step<MultiplyedQuestStep>("parts", s => Set(s, "QuestSteps", new[] { TalkStep("a", true), null, TalkStep("b", true) }));
        QuestInfoSO hunt = Quest("hunt", 2,
            Step<KillQuest>("kill", s => Set(s, "unit", Wolf, "UnitKillToComplete", 2)),
            Step<TakeItemQuest>("take", s => Set(s, "needItemData", Herb, "itemCollectedToComplete", 3)),
            TalkStep("elder"),
            Step<VisitPlaceQuestStep>("visit", s => { s.isSingleScene = true; s.onSceneNameActivate = "Forest"; }),
            parts);
        hunt.experienceReward = 30;
        hunt.itemsReward = new[] { new ItemQuestReward { item = Herb, Count = 2 } };
        QuestInfoSO epilogue = Quest("epilogue", 0);
        epilogue.questPrerequisites = new[] { hunt };
        SceneManager.AddToBuildList("Forest", () => { });
        BuildWorld(hunt, epilogue);
        QuestPoint point = Point(hunt);
        // One herb is held before the quest starts, and the tracker later shows 1/3, so items
        // already owned count toward the take step.
        Inventory.Instance.AddItem(Herb, 1);
        EngineLoop.RunFrames(2);

        // With the level requirement of 2 unmet, activating the point does not start the quest;
        // the 10 experience added next is enough to reach CAN_START.
        point.OnActivatePoint();
        Assert.Equal(QuestState.REQUIREMENT_NOT_MET, State("hunt"));
        PlayerUnit.AddExp(10);
        EngineLoop.RunFrames(1);
        Assert.Equal(QuestState.CAN_START, State("hunt"));
        Assert.True(IconShown(point, 0));

        point.OnActivatePoint();
        EngineLoop.RunFrames(1);
        Assert.Equal(QuestState.IN_PROGRESS, State("hunt"));
        Assert.Equal("0/2 Wolf", TrackerText.text);
        Assert.True(Tracker.activeSelf);
        // Only UnitID is set, which is what the kill step is expected to match against Wolf.
        var wolf = new Unit { UnitID = 1 };
        GameEventsManager.Instance.battleEvents.UnitKill(wolf);
        Assert.Equal("1/2 Wolf", TrackerText.text);
        GameEventsManager.Instance.battleEvents.UnitKill(wolf);
        EngineLoop.RunFrames(1);
        Assert.Null(UnityEngine.Object.FindObjectOfType<KillQuest>());
        Assert.Equal("1/3 Herb", TrackerText.text);

        Inventory.Instance.AddItem(Herb, 2);
        EngineLoop.RunFrames(1);
        Assert.Equal("Talk to elder", TrackerText.text);
        QuestManager.Instance.GetComponent<TalkQuestFinder>().FinishTalkQuest("elder");
        EngineLoop.RunFrames(1);
        VisitPlaceQuestStep visit = UnityEngine.Object.FindObjectOfType<VisitPlaceQuestStep>();
        // Touching the step before Forest is loaded must not finish a single-scene visit step.
        Touch(visit);
        Assert.False(visit.GetFinish());
        SceneManager.LoadScene("Forest");
        Touch(visit);
        EngineLoop.RunFrames(2);
        Assert.Equal("parts", TrackerText.text);

        TalkQuestStep[] talks = UnityEngine.Object.FindObjectsOfType<TalkQuestStep>();
        Assert.Equal(2, talks.Length);
        QuestManager.Instance.GetComponent<TalkQuestFinder>().FinishTalkQuest("a");
        Assert.Equal(QuestState.IN_PROGRESS, State("hunt"));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MultiplyedQuestStep>());
        // Finishing both parts completes the last step, so the quest can be handed in and the
        // finish icon shows, while the epilogue still waits on it.
        Touch(talks[1]);
        Assert.Equal(QuestState.CAN_FINISH, State("hunt"));
        Assert.True(IconShown(point, 1));
        Assert.Equal(QuestState.REQUIREMENT_NOT_MET, State("epilogue"));

        point.OnActivatePoint();
        EngineLoop.RunFrames(1);
        Assert.Equal(QuestState.FINISHED, State("hunt"));
        // The rewards are 30 experience and 5 herbs, which is the 3 still held plus the 2
        // rewarded.
        Assert.Equal(30, PlayerUnit.UnitExp);
        Assert.Equal(5, Inventory.Instance.GetItemCount(Herb.Id));
        Assert.False(Tracker.activeSelf);
        Assert.Equal(QuestState.CAN_START, State("epilogue"));
    }

    [Fact]
    public void AFailStepFinishingWhileTheStepRunsFailsTheQuestWithoutReward()
    {
        QuestInfoSO escort = Quest("escort", 0, TalkStep("guard"));
        escort.failQuestStepPrefabs = new[] { TalkStep("ambush") };
        escort.experienceReward = 30;
        BuildWorld(escort);
        QuestPoint point = Point(escort);
        EngineLoop.RunFrames(1);
        point.OnActivatePoint();
        EngineLoop.RunFrames(1);

        // Fail steps run alongside the quest's own step, and finishing the ambush talk fails the
        // quest, removes every talk step and grants no experience.
        Touch(Array.Find(UnityEngine.Object.FindObjectsOfType<TalkQuestStep>(), s => s.talkID == "ambush"));
        EngineLoop.RunFrames(1);

        Assert.Equal(QuestState.FAILED, State("escort"));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<TalkQuestStep>());
        Assert.Equal(0, PlayerUnit.UnitExp);
    }
}
