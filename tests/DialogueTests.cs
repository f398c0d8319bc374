/*
 * Tests dialogue flow on a story world. An NPC dialogue types out lines, advances on Jump, raises
 * line events, lists only the answers whose conditions hold, and follows the chosen answer. An
 * invoker raises start and end UnityEvents and picks its first line through the start node's
 * condition. Flag states switch an NPC's dialogue, and its text is localized. The constructor
 * registers texts by key and builds the world. Talk, Line and Answer assemble dialogue data, and
 * Event makes a GameEvent whose listener records its id in heard.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using TMPro;
using Xunit;

public class DialogueTests : StoryWorld
{
    private readonly List<string> heard = new List<string>();

    public DialogueTests()
    {
        // Key/text pairs; "l3" shows "Thanks" in the default locale and "Danke" once the "de"
        // locale is selected in the last test.
        AddTexts("npc", "Elder", "l1", "Hello there", "l2", "Will you help?", "l3", "Thanks|Danke", "herb", "Take herb", "quest", "Done",
            "flag", "Brave", "stat", "Strong");
        BuildWorld();
    }

    private static Dialogue Talk(DialogueStartNode start, params DialogueLine[] lines)
    {
        Dialogue d = Asset<Dialogue>();
        Set(d, "DialogueLines", lines, "startNode", start);
        d.speakers.Add(new SpeakerData { name = Text("npc") });
        return d;
    }

    /// <summary>
    /// Every line uses the "npc" speaker key; a next id of -1 ends the dialogue.
    /// </summary>
    private static DialogueLine Line(int id, string key, int next = -1, string evt = "", params DialogueAnswer[] answers) =>
        new DialogueLine { ID = id, dialogueLocalizedString = Text(key), speakerKey = "npc", EventID = evt, NextLineID = next, answers = answers };

    /// <summary>
    /// Each answer has one condition and no conditional next lines, so it always leads to its
    /// NextLineID.
    /// </summary>
    private static DialogueAnswer Answer(string key, int next, Condition condition, string evt = "") => new DialogueAnswer
    {
        dialogueLocalizedString = Text(key), NextLineID = next, EventID = evt,
        conditions = new List<Condition> { condition }, conditionalNextLines = new List<ConditionalNextLine>()
    };

    private GameEvent Event(string id)
    {
        GameEvent e = Asset<GameEvent>();
        e.eventID = id;
        EngineLoop.Deferred(() =>
        {
            GameEventListener listener = new GameObject("Listener").AddComponent<GameEventListener>();
            listener.Event = e;
            listener.Response.AddListener(() => heard.Add(id));
        });
        return e;
    }

    /// <summary>
    /// Invokes its button's click in Start, which is the frame after it is added.
    /// </summary>
    private class ClickOnStart : MonoBehaviour { private void Start() => GetComponent<Button>().onClick.Invoke(); }

    private static void Press(string button)
    {
        Input.SetButtonDown(button);
        EngineLoop.RunFrames(1);
    }

    /// <summary>
    /// The component exists only once the deferred action has run, so callers run a frame before
    /// using it.
    /// </summary>
    private static T Build<T>(params object[] fieldValues) where T : Component
    {
        T c = null;
        EngineLoop.Deferred(() => c = Set(Add<T>(typeof(T).Name), fieldValues));
        return c;
    }

    [Fact]
    public void NpcDialogueTypesLinesAdvancesOnInputAndOffersTheAnswersWhoseConditionsHold()
    {
        Dialogue dialogue = Talk(new DialogueStartNode { defaultNextLineID = 1 }, Line(1, "l1", 2, "met"),
            Line(2, "l2", -1, "", Answer("herb", 3, If(ConditionType.HasItem, "0")), Answer("quest", 3, If(ConditionType.QuestCompleted, "hunt")),
                Answer("flag", 3, If(ConditionType.CustomFlag, "brave"), "chose"),
                Answer("stat", 3, new Condition { conditionType = ConditionType.StatComparison, statType = UnitStatType.MaxStamina, op = ComparisonType.GreaterOrEqual, threshold = 3 })),
            Line(3, "l3"));
        dialogue.gameEvents.AddRange(new[] { Event("met"), Event("chose") });
        GameEventsManager.Instance.dialogueEvents.onDialogueEventRaised += id => heard.Add("raised " + id);
        Inventory.Instance.AddItem(Herb, 1);
        GameFlags.Instance.SetFlag("brave");
        NPCDialogue npc = Build<NPCDialogue>("currentDialogue", dialogue);
        EngineLoop.RunFrames(1);
        Vector3 start = Hero.transform.position;

        npc.StartDialogue();
        Assert.Equal("Elder", SpeakerText.text);
        Assert.Equal("Hello there", LineText.text);
        // "Hello there" has 11 characters, so fewer visible means typing is still under way.
        Assert.True(LineText.maxVisibleCharacters < 11);
        Assert.Equal(PlayerStates.BUSY, PlayerController.Instance.State);
        Assert.False(Hud.activeSelf);
        // Horizontal input held during the dialogue: the line finishes typing, but the hero stays
        // put while busy.
        Input.SetAxis("Horizontal", 1f);
        EngineLoop.RunFrames(20);
        Assert.Equal(11, LineText.maxVisibleCharacters);
        Assert.Equal(start, Hero.transform.position);

        Press("Jump");
        Assert.Equal("Will you help?", LineText.text);
        // The line's listener records "met" before the dialogue-events hook does.
        Assert.Equal(new[] { "met", "raised met" }, heard);
        var shown = new List<string>();
        foreach (TextMeshProUGUI text in Answers.GetComponentsInChildren<TextMeshProUGUI>())
            shown.Add(text.text);
        Assert.Equal(new[] { "Take herb", "Brave" }, shown);
        Press("Submit");
        // Submit alone does not advance a line that has answers.
        Assert.Equal("Will you help?", LineText.text);

        Input.SetButtonDown("Submit"); // clicks the selected answer before the manager's Update reads it
        Answers.GetChild(1).gameObject.AddComponent<ClickOnStart>();
        EngineLoop.RunFrames(1);
        Assert.Equal("Thanks", LineText.text);
        Assert.True(SpeakerText.gameObject.activeInHierarchy);
        Assert.Equal("chose", heard[2]);
        Press("Submit");
        Assert.False(SpeakerText.gameObject.activeInHierarchy);
        Assert.True(Hud.activeSelf);
        EngineLoop.RunFrames(10);
        Assert.NotEqual(start, Hero.transform.position);
    }

    [Fact]
    public void InvokerRaisesStartAndEndAndTheStartNodeConditionPicksTheFirstLine()
    {
        int started = 0, ended = 0;
        UnityEvent onStart = new UnityEvent(), onEnd = new UnityEvent();
        onStart.AddListener(() => started++);
        onEnd.AddListener(() => ended++);
        // The first line is 2 if the "met" flag is set, otherwise 1.
        var start = new DialogueStartNode
        {
            defaultNextLineID = 1,
            conditionalNextLines = new List<ConditionalNextLine> { new ConditionalNextLine { conditions = new List<Condition> { If(ConditionType.CustomFlag, "met") }, NextLineID = 2 } }
        };
        var invoker = Build<DialogueInvokerWithEvent>("dialogue", Talk(start, Line(1, "l1"), Line(2, "l2")),
            "dialogueStartEvent", onStart, "dialogueEndEvent", onEnd);
        EngineLoop.RunFrames(1);

        invoker.StartDialogue();
        Assert.Equal("Hello there", LineText.text);
        Press("Jump");
        Assert.Equal((1, 1), (started, ended));

        GameFlags.Instance.SetFlag("met");
        invoker.StartDialogue();
        Assert.Equal("Will you help?", LineText.text);
        Assert.Equal(2, started);
    }

    [Fact]
    public void FlagStatesSwitchTheNpcDialogueWhenTheirFlagIsSet()
    {
        var first = new DialogueStartNode { defaultNextLineID = 1 };
        NPCDialogue npc = Build<NPCDialogue>("currentDialogue", Talk(first, Line(1, "l1")));
        // If "saved" is set, the NPC uses a dialogue whose first line is "l3" in place of its
        // current one.
        var states = npc.gameObject.AddComponent<NPCDialogueFlagStates>();
        states.conditions = new List<NPCDialogueFlagStates.NPCDialogueCondition>
        {
            new NPCDialogueFlagStates.NPCDialogueCondition { flagName = "saved", dialogue = Talk(first, Line(1, "l3")) }
        };
        EngineLoop.RunFrames(1);
        npc.StartDialogue();
        Assert.Equal("Hello there", LineText.text);
        Press("Jump");

        GameFlags.Instance.SetFlag("saved");
        LocalizationSettings.AvailableLocales.AddLocale(Locale.CreateLocale("en"));
        LocalizationSettings.AvailableLocales.AddLocale(LocalizationSettings.SelectedLocale = Locale.CreateLocale("de"));
        npc.StartDialogue();
        // "Danke" shows that the flag-state dialogue was chosen and read in the newly selected
        // locale.
        Assert.Equal("Danke", LineText.text);
    }
}
