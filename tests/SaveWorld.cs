/*
 * Sets up everything a save round trip touches: item, spell, unit, map, quest and dialogue assets,
 * two build scenes with saveable state objects, and the persistent player and game root that hold
 * the managers. The constructor builds the assets first, registers the scenes, creates the
 * persistent objects in one deferred step, marks every root object to survive scene loads, runs a
 * frame and enters scene 0. Tests then reach objects through Find and private fields through Get.
 * The public fields expose the assets and objects that tests compare against after a reload.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using static GameTest;

/// <summary>
/// A saveable game as its assets and scene files hold it: the core, game root and player kept
/// across scenes, scene 0 with one state object of each kind (ids 1-6) and scene 1 with
/// only a BoolState of id 1. Built again after EngineLoop.Reset it is a fresh game that loads the save.
/// </summary>
public class SaveWorld
{
    public ItemDatabase Items;
    public WeaponSO Sword, Staff;
    public ArmorItemSO Hat;
    public UseItemData Potion;
    public SpellActivateItemData Scroll;
    public EffectSpellSO Spell;
    public UnitData Hero, Mate;
    public MapData MapA, MapB;
    public Dialogue[] Talks;
    public Sprite On;
    public Player Player;
    public InventoryUI Ui;
    public Transform Cells, Targets;
    public Tutorial Tutorial;
    public GameObject Panel;
    public Tilemap To;

    public AllyParty Party => Player.AllyParty;
    public Unit Me => Party.PlayerUnit;

    /// <summary>
    /// Returns the first loaded object of the type, so it relies on each saveable kind appearing
    /// only once in the entered scene.
    /// </summary>
    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    /// <summary>
    /// Reads a private instance field by name through reflection; if the name matches no field,
    /// GetField returns null and the GetValue call throws.
    /// </summary>
    public static object Get(object o, string f) => o.GetType().GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

    public SaveWorld()
    {
        BuildCore();
        // The Guard effect is shared by the staff and the potion.
        var guard = UnitWorld.Fx("Guard", "Endless:true,stat:[{stat:7,amountToChangeStat:3,PassiveEffect:true}]");
        var formula = Asset<BaseDamageFormulaSO>();
        Sword = Asset<WeaponSO>();
        Sword.DamageFormula = formula;
        Staff = Asset<WeaponSO>();
        Staff.DamageFormula = formula;
        Staff.Effects = new BaseUnitEffectSO[] { guard };
        Hat = Asset<ArmorItemSO>();
        Hat.Type = ArmorType.Hat;
        Hat.HP = 5;
        Hat.physicalDefence = 2;
        Potion = Asset<UseItemData>();
        Potion.effects = new BaseUnitEffectSO[] { guard };
        Spell = Asset<EffectSpellSO>();
        Scroll = Asset<SpellActivateItemData>();
        Scroll.spell = Spell;
        Items = Asset<ItemDatabase>();
        Items.items.AddRange(new ItemData[] { Sword, Staff, Hat, Potion, Scroll });
        // The ids are refreshed only once all five items are in the list.
        Items.RefreshIDs();
        var spells = Asset<SpellDatabase>();
        spells.spells = new SpellSO[] { Spell };
        // Called by hand because an asset made in code never goes through deserialization, so this
        // callback would not run otherwise.
        spells.OnAfterDeserialize();
        // Hero has 30 max HP and no defence, the baseline SaveTests checks against; Mate has id 1,
        // which the reload test expects for the party's second unit.
        Hero = MakeUnit(0, new UnitStats(null) { maxHP = 30 });
        Mate = MakeUnit(1, new UnitStats(null) { maxHP = 40, physicalDefence = 10, physicalDefencePercent = 20, magicalDefence = 6, magicalDefencePercent = 50 });
        var units = Asset<UnitsDatabase>();
        units.Units = new List<UnitData> { Hero, Mate };
        MapA = Map("A");
        MapB = Map("B");
        var maps = Set(Asset<MapDatabase>(), "maps", new[] { MapA, MapB });
        var quest = Asset<QuestInfoSO>();
        quest.id = "q";
        // Both quests are registered in Resources under Quests/ followed by their id.
        Resources.Register("Quests/q", quest);
        var errand = Asset<QuestInfoSO>();
        errand.id = "m";
        // Each talk is marked as a part, so the two sit inside the errand's MultiplyedQuestStep.
        GameObject Talk(string id) => EngineLoop.Asset(() => Set(new GameObject("Talk").AddComponent<TalkQuestStep>(), "isMultiplyedQuest", true, "talkID", id).gameObject);
        errand.questStepPrefabs = new[] { EngineLoop.Asset(() => Set(new GameObject("Parts").AddComponent<MultiplyedQuestStep>(), "QuestSteps", new[] { Talk("a"), Talk("b") }).gameObject) };
        Resources.Register("Quests/m", errand);
        Talks = new[] { Asset<Dialogue>(), Asset<Dialogue>() };
        var talks = Asset<DialogueDatabase>();
        talks.Dialogues = new List<Dialogue>(Talks);
        On = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        var tile = Asset<Tile>();
        GameObject cell = CellPrefab();

        // Village is registered first, so it is scene 0; Forest, added next, is scene 1.
        SceneManager.AddToBuildList("Village", () =>
        {
            Scene(MapA);
            var c = new GameObject("Crystal", typeof(Light2D));
            // Ids 2 to 6 go to the crystal, the NPC, the marker, the tile changer and the chest's
            // save state, and the BoolState made by Scene takes id 1.
            Set(c.AddComponent<DarkCrystal>(), "id", 2, "SpriteRenderer", c.AddComponent<SpriteRenderer>(), "lightAnim", c.AddComponent<LightTransition>(), "activedSprite", On);
            Set(new GameObject("Npc").AddComponent<NPCDialogue>(), "id", 3, "currentDialogue", Talks[0]);
            var m = Set(new GameObject("Marker").AddComponent<MapMarker>(), "id", 4);
            m.HasInfo = true;
            m.MarkerName = new LocalizedString("Markers", 42L);
            // From holds a tile at the origin, and the copier carries it into To when the changer
            // activates, which SaveTests checks after reload.
            var from = new GameObject("From").AddComponent<Tilemap>();
            from.SetTile(Vector3Int.zero, tile);
            To = new GameObject("To").AddComponent<Tilemap>();
            var copier = new DarkCrystal.TilemapSwitcher { TilemapCopier = new TilemapCopier { templateMap = from, targetMap = To } };
            Set(from.gameObject.AddComponent<TilemapTileChanger>(), "id", 5, "OnActivateTilemap", new[] { copier });
            var chest = new GameObject("Chest").AddComponent<InteractibleObject>();
            Set(chest.gameObject.AddComponent<InteractibleObjectSaveState>(), "id", 6, "interractObject", chest);
        });
        SceneManager.AddToBuildList("Forest", () => Scene(MapB));

        // The persistent objects are made in one deferred step so they are all in place before any
        // of them starts.
        EngineLoop.Deferred(() =>
        {
            Player = AddPlayer(Hero, typeof(SpriteRenderer));
            Player.spellDatabase = spells;
            Player.unitsDatabase = units;

            var g = new GameObject("Game");
            Panel = new GameObject("GameoverPanel");
            Panel.transform.SetParent(g.transform);
            Panel.SetActive(false);
            Set(g.AddComponent<Inventory>(), "database", Items);
            MapWorld.AddMaps(g, maps, Rect(), cell);
            Set(g.AddComponent<QuestManager>(), "loadQuestState", true);
            g.AddComponent<DialogueManager>().database = talks;
            Set(g.AddComponent<BattleHandler>(), "UI", g.AddComponent<BattleUI>());
            Set(g.AddComponent<Gameover>(), "gameoverPanel", Panel);
            Set(g.AddComponent<ClearAllPlayerData>(), "playerData", Hero, "introMapdata", MapA);
            foreach (var t in new[] { typeof(TimeCounter), typeof(PlayerNameEnter), typeof(GameFlags), typeof(SaveManager), typeof(PlayerCamera),
                typeof(PlayerInformationExplorationUI), typeof(GameoverSetter), typeof(SceneManagment) })
                g.AddComponent(t);
            Tutorial = Set(new GameObject("Tutorial").AddComponent<Tutorial>(), "ID", 7);
            Set(g.AddComponent<TutorialManager>(), "tutorials", new[] { Tutorial });

            Cells = Rect();
            Targets = Rect();
            Ui = Set(new GameObject("InventoryUI").AddComponent<InventoryUI>(), "ItemCellPrefab", cell, "ItemCellParent", Cells,
                "AllyInfoPanelPrefab", cell, "AllyInfoPanelParent", Targets);
        });
        // Every root object is marked before the first scene is entered, so Enter leaves the core,
        // the game root and the player in place.
        foreach (var t in Object.FindObjectsOfType<Transform>())
            if (t.parent == null)
                Object.DontDestroyOnLoad(t.gameObject);
        EngineLoop.RunFrames(1);
        Enter(0);
    }

    /// <summary>
    /// Loads the scene (at once, from the host) and runs the frame that starts its objects.
    /// </summary>
    public void Enter(int scene)
    {
        SceneManager.LoadScene(scene);
        EngineLoop.RunFrames(1);
    }

    private static Transform Rect() => new GameObject("Rect", typeof(RectTransform)).transform;

    private static void Scene(MapData map)
    {
        // Every scene gets a BoolState with the same id 1, so the per-scene save test can show
        // that state is kept per scene and not per id.
        new GameObject("Map").AddComponent<SceneMapData>().mapData = map;
        new GameObject("Bool").AddComponent<BoolState>().id = 1;
    }

    private static MapData Map(string name)
    {
        var m = Asset<MapData>();
        m.mapName = name;
        m.mapTexture = new Texture2D(8, 8);
        m.worldMax = new Vector2(10, 10);
        return m;
    }

    /// <summary>
    /// Every unit starts with Sword as its base weapon, and its stats go into the private unitStats
    /// field.
    /// </summary>
    private UnitData MakeUnit(int id, UnitStats stats)
    {
        var d = Asset<UnitData>();
        d.UnitID = id;
        d.unitEquipmentPreset.BaseWeapon = Sword;
        return Set(d, "unitStats", stats);
    }
}
