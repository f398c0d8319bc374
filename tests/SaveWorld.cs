using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// A saveable game as its assets and scene files hold it (call after BuildCore): the game root and
/// player kept across scenes, scene 0 with one state object of each kind (ids 1-6) and scene 1 with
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

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    public static object Get(object o, string f) => o.GetType().GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

    private static T A<T>() where T : ScriptableObject => EngineLoop.Asset(() => ScriptableObject.CreateInstance<T>());

    private static T F<T>(T t, params object[] kv)
    {
        for (int i = 0; i < kv.Length; i += 2)
            EngineLoop.SetField(t, (string)kv[i], kv[i + 1]);
        return t;
    }

    public SaveWorld()
    {
        var guard = A<UnitEffectSO>();
        guard.effect = JsonUtility.FromJson<UnitEffect>("{'EffectName':'Guard','Endless':true,'stat':[{'stat':7,'amountToChangeStat':3,'PassiveEffect':true}],'effectNameString':{},'effectDescriptionString':{}}");
        var formula = A<BaseDamageFormulaSO>();
        Sword = A<WeaponSO>();
        Sword.DamageFormula = formula;
        Staff = A<WeaponSO>();
        Staff.DamageFormula = formula;
        Staff.Effects = new BaseUnitEffectSO[] { guard };
        Hat = A<ArmorItemSO>();
        Hat.Type = ArmorType.Hat;
        Hat.HP = 5;
        Hat.physicalDefence = 2;
        Potion = A<UseItemData>();
        Potion.effects = new BaseUnitEffectSO[] { guard };
        Spell = A<EffectSpellSO>();
        Scroll = A<SpellActivateItemData>();
        Scroll.spell = Spell;
        Items = A<ItemDatabase>();
        Items.items.AddRange(new ItemData[] { Sword, Staff, Hat, Potion, Scroll });
        Items.RefreshIDs();
        var spells = A<SpellDatabase>();
        spells.spells = new SpellSO[] { Spell };
        spells.OnAfterDeserialize();
        Hero = MakeUnit(0, new UnitStats(null) { maxHP = 30 });
        Mate = MakeUnit(1, new UnitStats(null) { maxHP = 40, physicalDefence = 10, physicalDefencePercent = 20, magicalDefence = 6, magicalDefencePercent = 50 });
        var units = A<UnitsDatabase>();
        units.Units = new List<UnitData> { Hero, Mate };
        MapA = Map("A");
        MapB = Map("B");
        var maps = F(A<MapDatabase>(), "maps", new[] { MapA, MapB });
        var quest = A<QuestInfoSO>();
        quest.id = "q";
        Resources.Register("Quests/q", quest);
        Talks = new[] { A<Dialogue>(), A<Dialogue>() };
        var talks = A<DialogueDatabase>();
        talks.Dialogues = new List<Dialogue>(Talks);
        On = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        var tile = A<Tile>();
        GameObject cell = EngineLoop.Asset(() =>
        {
            var c = new GameObject("Cell").AddComponent<BattleUICell>();
            c.Button = c.gameObject.AddComponent<SelectableButton>();
            c.Image = c.gameObject.AddComponent<Image>();
            c.LocalString = c.gameObject.AddComponent<LocalizeStringEvent>();
            return c.gameObject;
        });

        SceneManager.AddToBuildList("Village", () =>
        {
            Scene(MapA);
            var c = new GameObject("Crystal", typeof(Light2D));
            var light = new LightTransition.LightState();
            F(c.AddComponent<DarkCrystal>(), "id", 2, "SpriteRenderer", c.AddComponent<SpriteRenderer>(), "lightAnim", c.AddComponent<LightTransition>(),
                "activedSprite", On, "normalLight", light, "disabledLight", light, "onActiveTilemap", new DarkCrystal.TilemapSwitcher[0]);
            F(new GameObject("Npc").AddComponent<NPCDialogue>(), "id", 3, "currentDialogue", Talks[0]);
            var m = F(new GameObject("Marker").AddComponent<MapMarker>(), "id", 4);
            m.HasInfo = true;
            m.MarkerName = new LocalizedString("Markers", 42L);
            var from = new GameObject("From").AddComponent<Tilemap>();
            from.SetTile(Vector3Int.zero, tile);
            To = new GameObject("To").AddComponent<Tilemap>();
            var copier = new DarkCrystal.TilemapSwitcher { TilemapCopier = new TilemapCopier { templateMap = from, targetMap = To } };
            F(from.gameObject.AddComponent<TilemapTileChanger>(), "id", 5, "OnActivateTilemap", new[] { copier });
            var chest = new GameObject("Chest").AddComponent<InteractibleObject>();
            F(chest.gameObject.AddComponent<InteractibleObjectSaveState>(), "id", 6, "interractObject", chest);
        });
        SceneManager.AddToBuildList("Forest", () => Scene(MapB));

        EngineLoop.Deferred(() =>
        {
            var p = new GameObject("Player", typeof(SpriteRenderer));
            Player = p.AddComponent<Player>();
            Player.spellDatabase = spells;
            Player.unitsDatabase = units;
            Player.AllyParty = F(p.AddComponent<AllyParty>(), "playerUnitPrefab", Hero);
            p.AddComponent<PlayerController>();

            var g = new GameObject("Game");
            Panel = new GameObject("GameoverPanel");
            Panel.transform.SetParent(g.transform);
            Panel.SetActive(false);
            var minimap = new GameObject("Minimap").AddComponent<RawImage>();
            var follower = F(minimap.gameObject.AddComponent<MinimapFollower>(), "minimapImage", minimap);
            F(g.AddComponent<Inventory>(), "database", Items);
            F(g.AddComponent<MapLoader>(), "database", maps, "minimapImage", minimap);
            F(g.AddComponent<MarkerController>(), "mapRect", Rect(), "minimapRect", Rect(), "markerPrefab", cell, "minimapFollow", follower);
            F(g.AddComponent<QuestManager>(), "loadQuestState", true);
            g.AddComponent<DialogueManager>().database = talks;
            F(g.AddComponent<BattleHandler>(), "UI", g.AddComponent<BattleUI>());
            F(g.AddComponent<Gameover>(), "gameoverPanel", Panel);
            F(g.AddComponent<ClearAllPlayerData>(), "playerData", Hero, "introMapdata", MapA);
            foreach (var t in new[] { typeof(TimeCounter), typeof(PlayerNameEnter), typeof(GameFlags), typeof(SaveManager), typeof(PlayerCamera),
                typeof(PlayerInformationExplorationUI), typeof(GameoverSetter) })
                g.AddComponent(t);
            Tutorial = F(new GameObject("Tutorial").AddComponent<Tutorial>(), "ID", 7);
            F(g.AddComponent<TutorialManager>(), "tutorials", new[] { Tutorial });

            Cells = Rect();
            Targets = Rect();
            Ui = F(new GameObject("InventoryUI").AddComponent<InventoryUI>(), "ItemCellPrefab", cell, "ItemCellParent", Cells,
                "AllyInfoPanelPrefab", cell, "AllyInfoPanelParent", Targets);
        });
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
        new GameObject("Map").AddComponent<SceneMapData>().mapData = map;
        new GameObject("Bool").AddComponent<BoolState>().id = 1;
    }

    private static MapData Map(string name)
    {
        var m = A<MapData>();
        m.mapName = name;
        m.mapTexture = new Texture2D(8, 8);
        m.worldMax = new Vector2(10, 10);
        return m;
    }

    private UnitData MakeUnit(int id, UnitStats stats)
    {
        var d = A<UnitData>();
        d.UnitID = id;
        d.unitEquipmentPreset = new UnitEquipmentPreset { BaseWeapon = Sword };
        d.unitUpgrade = new UnitUpgrade();
        foreach (FieldInfo f in typeof(UnitUpgrade).GetFields())
            if (f.FieldType == typeof(UnitUpgrade.UnitUpgradeStat))
                f.SetValue(d.unitUpgrade, JsonUtility.FromJson<UnitUpgrade.UnitUpgradeStat>("{}"));
        return F(d, "unitStats", stats);
    }
}
