using System.Collections.Generic;
using NorderenLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using ULS = UnityEngine.Localization.LocalizedString;
using NLS = NorderenLocalization.LocalizedString;

/// <summary>
/// The story systems' world: core, player (level 1, 10 exp to level 2, stamina level 2), inventory
/// with a herb, quest manager and tracker, flags, exploration HUD and the dialogue UI.
/// </summary>
public abstract class StoryWorld : GameTest
{
    protected ItemData Herb;
    protected UnitData Wolf;
    protected GameObject Hero, Hud, Tracker;
    protected TextMeshProUGUI TrackerText, SpeakerText, LineText;
    protected Transform Answers;
    protected Unit PlayerUnit => Player.Instance.AllyParty.PlayerUnit;

    protected StoryWorld()
    {
        Herb = Asset<UseItemData>();
        Herb.NameLocalizedString = new ULS("Quests", "herb");
        Wolf = Asset<UnitData>();
        Wolf.UnitID = 1;
        Set(Wolf, "unitNameString", new ULS("Quests", "wolf"));
    }

    protected void BuildWorld(params QuestInfoSO[] quests)
    {
        foreach (QuestInfoSO q in quests)
            Resources.Register("Quests/" + q.id, q);
        LocalizationSettings.AddStringTable("Quests", new Dictionary<string, string>
        {
            ["kill"] = "{killed}/{killedToComplete} {unitName}", ["take"] = "{itemCollected}/{itemCollectedToComplete} {itemName}",
            ["wolf"] = "Wolf", ["herb"] = "Herb"
        });
        UnitData me = Asset<UnitData>();
        JsonUtility.FromJsonOverwrite("{'unitNameString':{},'unitLevel':1,'unitRequireExp':10,'unitStats':{},'unitEquipmentPreset':{},'unitUpgrade':{'MaxHP':{},'MaxStamina':{'Level':2},'Reaction':{},'MaxAura':{},'Discrisment':{},'PhysicalDefence':{},'MagicDefence':{},'PhysicalDefencePercent':{},'MagicDefencePercent':{}}}", me);
        ItemDatabase items = Asset<ItemDatabase>();
        items.items.Add(Herb);
        UnitsDatabase units = Asset<UnitsDatabase>();
        units.Units = new List<UnitData> { me, Wolf };
        GameObject answer = EngineLoop.Asset(() =>
        {
            GameObject a = new GameObject("Answer", typeof(Button));
            new GameObject("Text", typeof(TextMeshProUGUI)).transform.SetParent(a.transform);
            return a;
        });

        BuildCore();
        Object.DontDestroyOnLoad(GameEventsManager.Instance);
        EngineLoop.Deferred(() =>
        {
            GameObject world = new GameObject("World", typeof(SaveManager), typeof(GameFlags), typeof(QuestManager));
            Object.DontDestroyOnLoad(world);
            Set(world.AddComponent<TalkQuestFinder>(), "questsStepsParent", world.transform);
            Set(world.AddComponent<Inventory>(), "database", items);
            Hero = Child(world, "Hero", typeof(BoxCollider2D), typeof(PlayerController));
            Hero.tag = "Player";
            Player player = Hero.AddComponent<Player>();
            player.unitsDatabase = units;
            player.AllyParty = Set(Hero.AddComponent<AllyParty>(), "playerUnitPrefab", me);

            Set(world.AddComponent<ExporationUI>(), "hud", Hud = Child(world, "Hud"));
            Tracker = Child(world, "Tracker");
            TrackerText = Child(Tracker, "Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            Set(Set(world.AddComponent<QuestLogTrackerUI>(), "trackerObject", Tracker), "questTrackerText", TrackerText);

            GameObject ui = Child(world, "DialogueUI");
            SpeakerText = Child(ui, "Speaker", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            LineText = Child(ui, "Line", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            Answers = Child(ui, "Answers").transform;
            DialogueManager dialogues = world.AddComponent<DialogueManager>();
            foreach (var (field, value) in new (string, object)[] { ("dialogueObject", ui), ("SpeakerNameText", SpeakerText),
                ("DialogueLineText", LineText), ("SpeakerImage", Child(ui, "Image", typeof(Image)).GetComponent<Image>()),
                ("AnswersParent", Answers), ("AnswerPrefab", answer) })
                Set(dialogues, field, value);
            ui.SetActive(false);
        });
    }

    private static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent.transform);
        return go;
    }

    protected static void AddTexts(params string[] keyText)
    {
        LocalizationTable table = Asset<LocalizationTable>();
        for (int i = 0; i < keyText.Length; i += 2)
            table.entries.Add(new LocalizationTable.Entry { key = keyText[i], texts = new[] { keyText[i + 1] } });
        Resources.Register(LocalizationTable.ResourcePath, table);
    }

    protected static NLS Text(string key) => new NLS { key = key };

    protected static Condition If(ConditionType type, string parameter) => new Condition { conditionType = type, parameter = parameter };
}
