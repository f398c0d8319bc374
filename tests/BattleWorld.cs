using System;
using System.Linq;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// The host's part of a battle: the scene objects, prefabs and assets the battle scripts need.
/// In a GameTest: <c>var w = BattleWorld.Build(BuildCore);</c> (or with a hero: <c>Build(BuildCore,
/// b => b.Unit&lt;UnitData&gt;(...))</c>), then <c>w.StartBattle(w.Party(false, new UnitData[] { w.Slime() }))</c>
/// runs the loop to the player's turn; <c>w.Attack()</c>, <c>w.Handler.OnSkipButton()</c> + <c>w.RunUntil(state)</c>.
/// </summary>
public class BattleWorld
{
    public BattleHandler Handler;
    public BattleUI UI;
    public Player Player;
    public BattleStarter Starter;
    public SpellsUI Spells;
    public Inventory Inventory;
    public GameObject GameoverPanel, TooltipObject, Cell, UnitPrefab;
    public TextMeshProUGUI Info, TooltipText;
    public LocalizeStringEvent TooltipName;
    public Transform EnemyPanels, SpellGrid;
    public Transform[] AllyStations, EnemyStations;
    public WeaponSO Sword, Claw;
    private GameObject projectile, textPrefab, pointCell, effectCell;

    public Unit Hero => Player.AllyParty.PlayerUnit;
    public BattleState State => Handler.state;
    public Unit Enemy(int i) => Handler.EnemyParty.Units[i];

    private static T Set<T>(T target, string field, object value) => EngineLoop.SetField(target, field, value);

    private static T Child<T>(Component parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
    }

    /// <summary>
    /// What a scene file holds for fields left unset here: engine objects and GameObjects become
    /// children (the stand-in already gives the other serialized fields Unity's defaults).
    /// </summary>
    public static T Fill<T>(T c) where T : Component
    {
        for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type ft = f.FieldType;
                if (f.GetValue(c) != null || !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                object v = null;
                if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && ft.Assembly == typeof(GameObject).Assembly && !ft.IsAbstract)
                {
                    Transform child = Child<Transform>(c, f.Name);
                    v = ft == typeof(GameObject) ? child.gameObject : ft == typeof(Transform) ? child : child.gameObject.AddComponent(ft);
                }
                if (v != null) f.SetValue(c, v);
            }
        return c;
    }

    private static AnimationClip Clip(string name, float length, string callback)
    {
        AnimationClip clip = new AnimationClip { name = name, length = length };
        clip.AddEvent(new AnimationEvent { time = length, functionName = callback });
        return clip;
    }

    private void MakePrefabs() => EngineLoop.Asset(() =>
    {
        Cell = new GameObject("Cell");
        BattleUICell cell = Cell.AddComponent<BattleUICell>();
        (cell.Button, cell.Image, cell.LocalString) = (Cell.AddComponent<SelectableButton>(), Cell.AddComponent<Image>(), Cell.AddComponent<LocalizeStringEvent>());
        textPrefab = new GameObject("Text", typeof(TextMeshProUGUI));
        pointCell = new GameObject("Point");
        pointCell.AddComponent<BattleCellActionUI>().pointsText = pointCell.AddComponent<TextMeshProUGUI>();
        effectCell = new GameObject("EffectCell");
        EffectCellUI e = effectCell.AddComponent<EffectCellUI>();
        e.EffectImage = effectCell.AddComponent<Image>();
        e.DuratationText = Child<TextMeshProUGUI>(e, "Duration");

        projectile = new GameObject("Projectile", typeof(SpriteRenderer), typeof(WeaponProjectile));
        Animator hit = projectile.AddComponent<Animator>();
        hit.AddClip("Hit", Clip("Hit", 0.2f, "OnEndAttack"));
        hit.defaultState = "Hit";

        UnitPrefab = new GameObject("Unit");
        SpriteRenderer sprite = UnitPrefab.AddComponent<SpriteRenderer>();
        BattleUnit unit = UnitPrefab.AddComponent<BattleUnit>();
        Animator anim = Child<Animator>(unit, "Body");
        anim.gameObject.AddComponent<BattleUnitAnimationProxy>();
        anim.AddClip("UnitDeadActivate", Clip("Dead", 0.2f, "OnUnitDeadEnd"));
        Child<Canvas>(unit, "Canvas");
        Set(Set(Set(Set(unit, "animator", anim), "spriteRenderer", sprite), "DamageTextPrefab", textPrefab), "SliderPoint", Child<Transform>(unit, "SliderPoint"));
        return 0;
    });

    public WeaponSO Weapon(string name, int damage, int cost, WeaponType type = WeaponType.Physical)
    {
        WeaponSO w = EngineLoop.Asset(() => ScriptableObject.CreateInstance<WeaponSO>());
        w.NameLocalizedString = new LocalizedString("Items", name);
        w.WeaponType = type;
        w.Damage = damage;
        w.PointsCost = cost;
        w.DamageFormula = EngineLoop.Asset(() => ScriptableObject.CreateInstance<BaseDamageFormulaSO>());
        w.ProjectilePrefab = projectile;
        return w;
    }

    public T Unit<T>(string name, int hp, int stamina, int reaction, WeaponSO weapon, int aura = 0, int discernment = 0, int exp = 0, int defence = 0, int defencePercent = 0) where T : UnitData
    {
        T d = EngineLoop.Asset(() => ScriptableObject.CreateInstance<T>());
        UnitUpgrade upgrade = new UnitUpgrade();
        foreach (FieldInfo f in typeof(UnitUpgrade).GetFields().Where(f => f.FieldType == typeof(UnitUpgrade.UnitUpgradeStat)))
            f.SetValue(upgrade, System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(f.FieldType));
        d.unitUpgrade = upgrade;
        d.unitEquipmentPreset = new UnitEquipmentPreset { BaseWeapon = weapon };
        Set(Set(Set(Set(d, "unitName", name), "unitNameString", new LocalizedString("Units", name)), "unitPrefab", UnitPrefab), "unitExp", exp);
        Set(Set(d, "unitRequireExp", 50), "unitStats", new UnitStats(null)
        {
            maxHP = hp, maxStamina = stamina, reaction = reaction, maxAura = aura, discernment = discernment,
            physicalDefence = defence, physicalDefencePercent = defencePercent
        });
        return d;
    }

    /// <summary>A bot with one weapon attack a turn (stamina = its cost), plus actions and drops.</summary>
    public BotUnitData Bot(string name, int hp, WeaponSO weapon, int exp = 0, UnitDrop[] drops = null, params UnitAction[] actions)
    {
        BotUnitData d = Unit<BotUnitData>(name, hp, weapon.PointsCost, 1, weapon, exp: exp, defence: 2, defencePercent: 50);
        Set(d, "availableWeapon", new[] { weapon });
        Set(d, "availableActions", actions);
        return Set(d, "drop", drops ?? new UnitDrop[0]);
    }

    /// <summary>HP 20, flat defence 2 and 50%, claw 4 damage for 3 points, 20 experience.</summary>
    public BotUnitData Slime(int hp = 20, UnitDrop[] drops = null) => Bot("Slime", hp, Claw, 20, drops);

    public EnemyPartySO Party(bool canEscape, params UnitData[][] waves)
    {
        EnemyPartySO p = EngineLoop.Asset(() => ScriptableObject.CreateInstance<EnemyPartySO>());
        p.partyString = new LocalizedString("Parties", "Party" + waves.Length);
        p.Waves = waves.Select(u => new EnemyParty.EnemyWave { EnemyUnitData = u }).ToArray();
        return Set(p, "canEscape", canEscape);
    }

    public static UnitEffectSO Effect(string name, int duration, StatToChange stat, int amount, bool passive = true)
    {
        UnitEffectSO so = EngineLoop.Asset(() => ScriptableObject.CreateInstance<UnitEffectSO>());
        so.effect = JsonUtility.FromJson<UnitEffect>("{\"effectNameString\":{},\"effectDescriptionString\":{}}");
        so.effect.EffectName = name;
        so.effect.Duratation = duration;
        so.effect.stat = new[] { new EffectStat { stat = stat, amountToChangeStat = amount, PassiveEffect = passive } };
        return so;
    }

    /// <summary>
    /// BuildCore, then the scene. The hero defaults to HP 30, stamina 10 in 2 slots, aura 10 in 2
    /// slots, sword 8 damage (25% ignores armour) for 5 points.
    /// </summary>
    public static BattleWorld Build(Action buildCore, Func<BattleWorld, UnitData> hero = null)
    {
        buildCore();
        BattleWorld w = new BattleWorld();
        w.MakePrefabs();
        w.Sword = w.Weapon("Sword", 8, 5);
        w.Sword.ArmorIgnoreProcent = 25;
        w.Claw = w.Weapon("Claw", 4, 3);
        UnitData heroData = hero != null ? hero(w) : w.Unit<UnitData>("Hero", 30, 10, 2, w.Sword, 10, 2);
        TransitionImage transition = UnityEngine.Object.FindObjectOfType<TransitionImage>();
        EngineLoop.Deferred(() =>
        {
            new GameObject("Main Camera", typeof(CinemachineVirtualCamera)).tag = "MainCamera";
            Camera camera = new GameObject("Camera").AddComponent<Camera>();
            camera.GetUniversalAdditionalCameraData().cameraStack.Add(new GameObject("UICamera").AddComponent<Camera>());
            Set(new GameObject("GameCamera").AddComponent<GameCamera>(), "_camera", camera);

            GameObject player = new GameObject("Player", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(PlayerController)) { tag = "Player" };
            w.Player = player.AddComponent<Player>();
            w.Player.AllyParty = Set(player.AddComponent<AllyParty>(), "playerUnitPrefab", heroData);

            w.UI = new GameObject("BattleUI") { tag = "BattleUI" }.AddComponent<BattleUI>();
            GameObject main = Child<Transform>(w.UI, "Main").gameObject;
            Set(w.UI, "menus", new[] { new BattleUIMenu { MenuName = "Main", Menu = main, FirstSelectable = main.AddComponent<Button>() } });
            Set(w.UI, "playerHUD", Hud<PlayerInfoHUD>(w));
            Set(w.UI, "enemyHUD", Hud<UnitInfoHUD>(w));
            Set(w.UI, "battleInfoText", w.Info = Child<TextMeshProUGUI>(w.UI, "Info"));
            Set(w.UI, "EnemyInfoPanelParent", w.EnemyPanels = Child<Transform>(w.UI, "EnemyPanels"));
            Set(Set(Set(w.UI, "ManaCellPrefab", w.pointCell), "ActionCellPrefab", w.pointCell), "EnemyInfoPanelPrefab", w.Cell);
            Fill(Set(Set(w.UI, "TransitionImage", transition), "TransitionPanelAnimator", transition.GetComponent<Animator>()));

            w.Handler = new GameObject("BattleHandler").AddComponent<BattleHandler>();
            w.AllyStations = Enumerable.Range(0, 4).Select(i => Child<Transform>(w.Handler, "Ally" + i)).ToArray();
            w.EnemyStations = Enumerable.Range(0, 4).Select(i => Child<Transform>(w.Handler, "Enemy" + i)).ToArray();
            Set(Set(Set(w.Handler, "allyBattleStation", w.AllyStations), "enemyBattleStation", w.EnemyStations), "UI", w.UI);
            Set(w.Handler, "BattlePosition", Child<Transform>(w.Handler, "BattlePosition"));

            Fill(new GameObject("Tooltip").AddComponent<TooltipUI>());
            BattleTooltipUI tooltip = Fill(new GameObject("BattleTooltip").AddComponent<BattleTooltipUI>());
            (w.TooltipObject, w.TooltipText, w.TooltipName) = (tooltip.TooltipObject, tooltip.ObjectDescriptionText, tooltip.ObjectNameText);
            w.Inventory = new GameObject("Inventory").AddComponent<Inventory>();
            w.Inventory.InventoryUI = Fill(Set(Set(w.Inventory.gameObject.AddComponent<InventoryUI>(), "ItemCellPrefab", w.Cell), "AllyInfoPanelPrefab", w.Cell));
            Fill(new GameObject("ExplorationUI").AddComponent<ExporationUI>());
            w.GameoverPanel = new GameObject("GameoverPanel");
            w.GameoverPanel.SetActive(false);
            Set(new GameObject("Gameover").AddComponent<Gameover>(), "gameoverPanel", w.GameoverPanel);
            w.Spells = new GameObject("Spells").AddComponent<SpellsUI>();
            Set(Set(Set(w.Spells, "SpellPrefab", w.Cell), "BattleUnitCellPrefab", w.Cell), "GridParent", w.SpellGrid = Child<Transform>(w.Spells, "Grid"));
            w.Starter = Fill(new GameObject("BattleStarter").AddComponent<BattleStarter>());
        });
        return w;
    }

    private static T Hud<T>(BattleWorld w) where T : UnitInfoHUD => Fill(Set(Child<T>(w.UI, typeof(T).Name), "EffectCellPrefab", w.effectCell));

    /// <summary>
    /// What a scene's BattleStarter does with its party: starts the battle and runs the loop until
    /// the player's turn.
    /// </summary>
    public EnemyParty StartBattle(EnemyPartySO so)
    {
        EnemyParty party = Starter.gameObject.AddComponent<EnemyParty>();
        party.Init();
        party.SetData(so);
        Starter.SetParty(party);
        Starter.StartBattle();
        RunUntil(BattleState.PLAYERTURN);
        return party;
    }

    public void RunUntil(BattleState state) => Assert(EngineLoop.RunUntil(() => Handler.state == state), "state " + state);

    /// <summary>Attack button, then the enemy's target panel; runs until the state (the player's turn).</summary>
    public void Attack(int enemy = 0, BattleState until = BattleState.PLAYERTURN)
    {
        UI.OnAttackButton();
        Click(EnemyPanels, enemy);
        RunUntil(until);
    }

    public static void Click(Transform parent, int i) => parent.GetChild(i).GetComponent<SelectableButton>().onClick.Invoke();

    private static void Assert(bool ok, string what)
    {
        if (!ok) throw new InvalidOperationException("Never reached " + what);
    }
}
