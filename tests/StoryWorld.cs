/*
 * Base fixture for the quest and dialogue tests. The constructor makes the herb and wolf assets a
 * test can wire into its quests. BuildWorld then registers those quests, adds the quest string
 * table and the item and unit databases, and defers building one persistent world object that
 * carries the save, flags, quest, inventory, player, HUD, tracker and dialogue components. Fields
 * such as Hero, Hud, TrackerText and the dialogue texts are filled inside that deferred block.
 * AddTexts, Text and If build the dialogue table, its keys and its conditions.
 */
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
        // The herb is a usable item, and its name resolves from the "herb" entry of the Quests
        // table added in BuildWorld.
        Herb = Asset<UseItemData>();
        Herb.NameLocalizedString = new ULS("Quests", "herb");
        Wolf = Asset<UnitData>();
        Wolf.UnitID = 1;
        // Set writes the private unitNameString field, pointing it at the Quests "wolf" entry so
        // quest text can name the unit "Wolf".
        Set(Wolf, "unitNameString", new ULS("Quests", "wolf"));
    }

    protected void BuildWorld(params QuestInfoSO[] quests)
    {
        foreach (QuestInfoSO q in quests)
            Resources.Register("Quests/" + q.id, q);
        // These keys feed the quest text placeholders. For example, "kill" with 1 of 3 wolves
        // reads "1/3 Wolf", and "take" with 2 of 5 herbs reads "2/5 Herb".
        LocalizationSettings.AddStringTable("Quests", new Dictionary<string, string>
        {
            ["kill"] = "{killed}/{killedToComplete} {unitName}", ["take"] = "{itemCollected}/{itemCollectedToComplete} {itemName}",
            ["wolf"] = "Wolf", ["herb"] = "Herb", ["TalkQuestKey"] = "Talk to {objectToTalk}"
        });
        // The player unit starts at level 1 needing 10 exp for the next level. MaxStamina level 2
        // and a base weapon are set on the same data.
        UnitData me = Set(Asset<UnitData>(), "unitLevel", 1, "unitRequireExp", 10);
        me.unitUpgrade.MaxStamina.Level = 2;
        me.unitEquipmentPreset.BaseWeapon = Asset<WeaponSO>();
        ItemDatabase items = Asset<ItemDatabase>();
        items.items.Add(Herb);
        UnitsDatabase units = Asset<UnitsDatabase>();
        units.Units = new List<UnitData> { me, Wolf };
        // This template answer is a Button with one TextMeshProUGUI child, and it is handed to the
        // dialogue manager as AnswerPrefab.
        GameObject answer = EngineLoop.Asset(() =>
        {
            GameObject a = new GameObject("Answer", typeof(Button));
            new GameObject("Text", typeof(TextMeshProUGUI)).transform.SetParent(a.transform);
            return a;
        });

        BuildCore();
        EngineLoop.Deferred(() =>
        {
            GameObject world = new GameObject("World", typeof(SaveManager), typeof(GameFlags), typeof(QuestManager));
            // DontDestroyOnLoad keeps the world object, and everything parented to it, alive
            // across scene loads.
            Object.DontDestroyOnLoad(world);
            Set(world.AddComponent<TalkQuestFinder>(), "questsStepsParent", world.transform);
            Set(world.AddComponent<Inventory>(), "database", items);
            Player player = AddPlayer(me, typeof(BoxCollider2D));
            player.unitsDatabase = units;
            (Hero = player.gameObject).transform.SetParent(world.transform);

            // Hud is created, stored in the field and handed to ExporationUI as its hud in one
            // expression.
            Set(world.AddComponent<ExporationUI>(), "hud", Hud = Add<Transform>("Hud", world.transform).gameObject);
            Tracker = Add<Transform>("Tracker", world.transform).gameObject;
            TrackerText = Add<TextMeshProUGUI>("Text", Tracker.transform);
            Set(world.AddComponent<QuestLogTrackerUI>(), "trackerObject", Tracker, "questTrackerText", TrackerText);
            GameObject box;
            (box, SpeakerText, LineText, Answers) = AddDialogueUI(world.transform, answer);
            // The dialogue box is hidden, so the world starts with no conversation showing.
            box.SetActive(false);
        });
    }

    /// <summary>The dialogue box (speaker, line, portrait and answers) and its manager on the parent.</summary>
    internal static (GameObject box, TextMeshProUGUI speaker, TextMeshProUGUI line, Transform answers) AddDialogueUI(Transform parent, GameObject answerPrefab = null)
    {
        GameObject box = Add<Transform>("DialogueUI", parent).gameObject;
        // Item2 to Item4 are the speaker, line and answers, in the order the named return tuple
        // expects. The Image is created here for the manager but is not returned.
        var ui = (box, Add<TextMeshProUGUI>("Speaker", box.transform), Add<TextMeshProUGUI>("Line", box.transform), Add<Transform>("Answers", box.transform));
        Set(parent.gameObject.AddComponent<DialogueManager>(), "dialogueObject", box, "SpeakerNameText", ui.Item2, "DialogueLineText", ui.Item3,
            "SpeakerImage", Add<Image>("Image", box.transform), "AnswersParent", ui.Item4, "AnswerPrefab", answerPrefab);
        return ui;
    }

    protected static void AddTexts(params string[] keyText)
    {
        LocalizationTable table = Asset<LocalizationTable>();
        // keyText holds pairs: key, text, key, text, and so on. Each text is split on '|' into its
        // variants, so ("hi", "Hello|Hey") gives one entry with two texts. An odd count reads past
        // the end and throws IndexOutOfRangeException.
        for (int i = 0; i < keyText.Length; i += 2)
            table.entries.Add(new LocalizationTable.Entry { key = keyText[i], texts = keyText[i + 1].Split('|') });
        // The table is registered under LocalizationTable.ResourcePath, so a lookup at that path
        // finds it.
        Resources.Register(LocalizationTable.ResourcePath, table);
    }

    protected static NLS Text(string key) => new NLS { key = key };

    protected static Condition If(ConditionType type, string parameter) => new Condition { conditionType = type, parameter = parameter };
}
