using System;

/// <summary>
/// Holds the game's event groups. The groups are made with the object, so they exist before Awake.
/// </summary>
public class GameEventsManager : Singleton<GameEventsManager>
{
    // Not serialized: every object gets its own groups.
    [NonSerialized] public BattleEvents battleEvents = new BattleEvents();
    [NonSerialized] public QuestEvents questEvents = new QuestEvents();
    [NonSerialized] public DialogueEvents dialogueEvents = new DialogueEvents();
    [NonSerialized] public PlayerEvents playerEvents = new PlayerEvents();
    [NonSerialized] public InventoryEvents inventoryEvents = new InventoryEvents();
    [NonSerialized] public UIEvents uiEvents = new UIEvents();
    [NonSerialized] public TutorialEvents tutorialEvents = new TutorialEvents();
}
