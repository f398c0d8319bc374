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
using static GameTest;

/// <summary>
/// The host's part of a battle: the scene objects, prefabs and assets the battle scripts need.
/// In a GameTest: <c>var w = BattleWorld.Build();</c> (or with a hero: <c>Build(b => b.Unit&lt;UnitData&gt;(...))</c>), then <c>w.StartBattle(w.Party(false, new UnitData[] { w.Slime() }))</c>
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
    /// <summary>
    /// Cell is one prefab shared by the enemy panels, the item and ally cells and the spell cells.
    /// </summary>
    public GameObject GameoverPanel, TooltipObject, Cell, UnitPrefab;
    public TextMeshProUGUI Info, TooltipText;
    public LocalizeStringEvent TooltipName;
    public Transform EnemyPanels, SpellGrid;
    /// <summary>
    /// Four stations per side, made as children of the handler's object.
    /// </summary>
    public Transform[] AllyStations, EnemyStations;
    public WeaponSO Sword, Claw;
    /// <summary>
    /// Prefabs made in MakePrefabs and used only inside this class.
    /// </summary>
    private GameObject projectile, textPrefab, pointCell, effectCell;

    public Unit Hero => Player.AllyParty.PlayerUnit;
    public BattleState State => Handler.state;
    /// <summary>
    /// Indexes the enemy party's current units, so once a wave falls, index 0 is a unit of the next
    /// wave.
    /// </summary>
    public Unit Enemy(int i) => Handler.EnemyParty.Units[i];

    /// <summary>
    /// What a scene file holds for fields left unset here: engine objects and GameObjects become
    /// children (the stand-in already gives the other serialized fields Unity's defaults).
    /// </summary>
    public static T Fill<T>(T c) where T : Component
    {
        // Walks from the concrete type up to, but not into, MonoBehaviour, taking each level's own
        // fields once. c must derive from MonoBehaviour for the walk to stop.
        for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type ft = f.FieldType;
                // Skips fields already set, private ones without SerializeField, and any type
                // other than GameObject or a concrete Component from the assembly that defines
                // GameObject. Fields of the game's own script types therefore stay null.
                if (f.GetValue(c) != null || !f.IsPublic && !f.IsDefined(typeof(SerializeField))
                    || ft != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(ft) && ft.Assembly == typeof(GameObject).Assembly && !ft.IsAbstract)) continue;
                // The child is named after the field and placed under c.
                Transform child = Add<Transform>(f.Name, c);
                // A Transform field takes the child's own Transform, since every object already
                // has one. Other component types are added to the child.
                f.SetValue(c, ft == typeof(GameObject) ? child.gameObject : ft == typeof(Transform) ? child : child.gameObject.AddComponent(ft));
            }
        return c;
    }

    /// <summary>
    /// Asset needs a function that returns a value, and the 0 serves only as that value.
    /// </summary>
    private void MakePrefabs() => EngineLoop.Asset(() =>
    {
        Cell = CellPrefab();
        textPrefab = new GameObject("Text", typeof(TextMeshProUGUI));
        pointCell = new GameObject("Point");
        // The point cell's text is a component on the cell itself.
        pointCell.AddComponent<BattleCellActionUI>().pointsText = pointCell.AddComponent<TextMeshProUGUI>();
        effectCell = new GameObject("EffectCell");
        EffectCellUI e = effectCell.AddComponent<EffectCellUI>();
        e.EffectImage = effectCell.AddComponent<Image>();
        e.DuratationText = Add<TextMeshProUGUI>("Duration", e);

        projectile = new GameObject("Projectile", typeof(SpriteRenderer), typeof(WeaponProjectile));
        Animator hit = projectile.AddComponent<Animator>();
        // The projectile's one clip, Hit, is its default state and names OnEndAttack.
        hit.AddClip("Hit", Clip("Hit", 0.2f, 0.2f, "OnEndAttack"));
        hit.defaultState = "Hit";

        UnitPrefab = new GameObject("Unit");
        SpriteRenderer sprite = UnitPrefab.AddComponent<SpriteRenderer>();
        BattleUnit unit = UnitPrefab.AddComponent<BattleUnit>();
        Animator anim = Add<Animator>("Body", unit);
        // The proxy sits beside the Animator on the Body child.
        anim.gameObject.AddComponent<BattleUnitAnimationProxy>();
        // Death plays through the UnitDeadActivate state, whose clip names OnUnitDeadEnd.
        anim.AddClip("UnitDeadActivate", Clip("Dead", 0.2f, 0.2f, "OnUnitDeadEnd"));
        Add<Canvas>("Canvas", unit);
        // Set takes name/value pairs and writes the unit's serialized fields by name.
        Set(unit, "animator", anim, "spriteRenderer", sprite, "DamageTextPrefab", textPrefab, "SliderPoint", Add<Transform>("SliderPoint", unit));
        return 0;
    });

    public WeaponSO Weapon(string name, int damage, int cost, WeaponType type = WeaponType.Physical)
    {
        WeaponSO w = Asset<WeaponSO>();
        // The name is a key in the Items table. The damage formula is a plain BaseDamageFormulaSO
        // asset.
        w.NameLocalizedString = new LocalizedString("Items", name);
        w.WeaponType = type;
        w.Damage = damage;
        w.PointsCost = cost;
        w.DamageFormula = Asset<BaseDamageFormulaSO>();
        w.ProjectilePrefab = projectile;
        return w;
    }

    public T Unit<T>(string name, int hp, int stamina, int reaction, WeaponSO weapon, int aura = 0, int discernment = 0, int exp = 0, int defence = 0, int defencePercent = 0) where T : UnitData
    {
        T d = Asset<T>();
        // The weapon goes in as the unit's base equipment.
        d.unitEquipmentPreset.BaseWeapon = weapon;
        // Every unit made here needs 50 experience for its next level. The name serves both as the
        // plain name and as its key in the Units table.
        return Set(d, "unitName", name, "unitNameString", new LocalizedString("Units", name), "unitPrefab", UnitPrefab, "unitExp", exp, "unitRequireExp", 50, "unitStats", new UnitStats(null)
        {
            maxHP = hp, maxStamina = stamina, reaction = reaction, maxAura = aura, discernment = discernment,
            physicalDefence = defence, physicalDefencePercent = defencePercent
        });
    }

    /// <summary>A bot with one weapon attack a turn (stamina = its cost), and drops.</summary>
    public BotUnitData Bot(string name, int hp, WeaponSO weapon, int exp = 0, UnitDrop[] drops = null)
    {
        // Stamina equals the weapon's cost and reaction is 1, so the bot pays for one attack a
        // turn. Every bot gets flat defence 2 and 50%.
        BotUnitData d = Set(Unit<BotUnitData>(name, hp, weapon.PointsCost, 1, weapon, exp: exp, defence: 2, defencePercent: 50), "availableWeapon", new[] { weapon });
        // Drops are set only when given; otherwise the asset keeps its default.
        return drops == null ? d : Set(d, "drop", drops);
    }

    /// <summary>HP 20, flat defence 2 and 50%, claw 4 damage for 3 points, 20 experience.</summary>
    public BotUnitData Slime(int hp = 20, UnitDrop[] drops = null) => Bot("Slime", hp, Claw, 20, drops);

    public EnemyPartySO Party(bool canEscape, params UnitData[][] waves)
    {
        EnemyPartySO p = Asset<EnemyPartySO>();
        // The name key counts the waves, so two waves give Party2.
        p.partyString = new LocalizedString("Parties", "Party" + waves.Length);
        // Each params array becomes one wave, in the order given.
        p.Waves = waves.Select(u => new EnemyParty.EnemyWave { EnemyUnitData = u }).ToArray();
        return Set(p, "canEscape", canEscape);
    }

    /// <summary>An effect that changes one stat while it lasts.</summary>
    public static UnitEffectSO Effect(string name, int duration, StatToChange stat, int amount) =>
        UnitWorld.Fx(name, $"Duratation:{duration},stat:[{{stat:'{stat}',amountToChangeStat:{amount},PassiveEffect:true}}]");

    /// <summary>
    /// BuildCore, then the scene. The hero defaults to HP 30, stamina 10 in 2 slots, aura 10 in 2
    /// slots, sword 8 damage (25% ignores armour) for 5 points.
    /// </summary>
    public static BattleWorld Build(Func<BattleWorld, UnitData> hero = null)
    {
        // BuildCore runs first, and the TransitionImage looked up below must exist by then, since
        // BattleUI's fields take it and its Animator.
        BuildCore();
        BattleWorld w = new BattleWorld();
        // Prefabs come before weapons because Weapon reads the projectile prefab.
        w.MakePrefabs();
        w.Sword = w.Weapon("Sword", 8, 5);
        w.Sword.ArmorIgnoreProcent = 25;
        w.Claw = w.Weapon("Claw", 4, 3);
        // The hero function runs after Sword and Claw exist, so it can equip them. The default
        // hero has no defence and 0 experience.
        UnitData heroData = hero != null ? hero(w) : w.Unit<UnitData>("Hero", 30, 10, 2, w.Sword, 10, 2);
        TransitionImage transition = UnityEngine.Object.FindObjectOfType<TransitionImage>();
        EngineLoop.Deferred(() =>
        {
            // The virtual camera carries the MainCamera tag.
            new GameObject("Main Camera", typeof(CinemachineVirtualCamera)).tag = "MainCamera";
            Camera camera = new GameObject("Camera").AddComponent<Camera>();
            // The UI camera is stacked onto the render camera through its URP camera data.
            camera.GetUniversalAdditionalCameraData().cameraStack.Add(new GameObject("UICamera").AddComponent<Camera>());
            Set(new GameObject("GameCamera").AddComponent<GameCamera>(), "_camera", camera);

            w.Player = AddPlayer(heroData, typeof(SpriteRenderer), typeof(BoxCollider2D));

            w.UI = new GameObject("BattleUI") { tag = "BattleUI" }.AddComponent<BattleUI>();
            GameObject main = Add<Transform>("Main", w.UI).gameObject;
            // Set writes the menus, HUDs, texts and prefabs first, so Fill then gives children
            // only to the fields still empty. The assignments inside the call also store Info and
            // EnemyPanels on w.
            Fill(Set(w.UI, "menus", new[] { new BattleUIMenu { MenuName = "Main", Menu = main, FirstSelectable = main.AddComponent<Button>() } },
                "playerHUD", Hud<PlayerInfoHUD>(w), "enemyHUD", Hud<UnitInfoHUD>(w), "battleInfoText", w.Info = Add<TextMeshProUGUI>("Info", w.UI),
                "EnemyInfoPanelParent", w.EnemyPanels = Add<Transform>("EnemyPanels", w.UI), "ManaCellPrefab", w.pointCell, "ActionCellPrefab", w.pointCell,
                "EnemyInfoPanelPrefab", w.Cell, "TransitionImage", transition, "TransitionPanelAnimator", transition.GetComponent<Animator>()));

            w.Handler = new GameObject("BattleHandler").AddComponent<BattleHandler>();
            // Four ally and four enemy stations, each a child of the handler.
            w.AllyStations = Enumerable.Range(0, 4).Select(i => Add<Transform>("Ally" + i, w.Handler)).ToArray();
            w.EnemyStations = Enumerable.Range(0, 4).Select(i => Add<Transform>("Enemy" + i, w.Handler)).ToArray();
            Set(w.Handler, "allyBattleStation", w.AllyStations, "enemyBattleStation", w.EnemyStations, "UI", w.UI, "BattlePosition", Add<Transform>("BattlePosition", w.Handler));

            Fill(new GameObject("Tooltip").AddComponent<TooltipUI>());
            BattleTooltipUI tooltip = Fill(new GameObject("BattleTooltip").AddComponent<BattleTooltipUI>());
            (w.TooltipObject, w.TooltipText, w.TooltipName) = (tooltip.TooltipObject, tooltip.ObjectDescriptionText, tooltip.ObjectNameText);
            w.Inventory = new GameObject("Inventory").AddComponent<Inventory>();
            // The inventory's UI sits on the same object as the inventory and reuses the shared
            // cell prefab.
            w.Inventory.InventoryUI = Fill(Set(w.Inventory.gameObject.AddComponent<InventoryUI>(), "ItemCellPrefab", w.Cell, "AllyInfoPanelPrefab", w.Cell));
            Fill(new GameObject("ExplorationUI").AddComponent<ExporationUI>());
            w.GameoverPanel = new GameObject("GameoverPanel");
            // The panel starts inactive, so a test can tell when Gameover shows it.
            w.GameoverPanel.SetActive(false);
            Set(new GameObject("Gameover").AddComponent<Gameover>(), "gameoverPanel", w.GameoverPanel);
            w.Spells = new GameObject("Spells").AddComponent<SpellsUI>();
            Set(w.Spells, "SpellPrefab", w.Cell, "BattleUnitCellPrefab", w.Cell, "GridParent", w.SpellGrid = Add<Transform>("Grid", w.Spells));
            w.Starter = Fill(new GameObject("BattleStarter").AddComponent<BattleStarter>());
        });
        return w;
    }

    /// <summary>
    /// A HUD is a child of the battle UI named after its type, with the effect cell prefab set
    /// before Fill.
    /// </summary>
    private static T Hud<T>(BattleWorld w) where T : UnitInfoHUD => Fill(Set(Add<T>(typeof(T).Name, w.UI), "EffectCellPrefab", w.effectCell));

    /// <summary>
    /// What a scene's BattleStarter does with its party: starts the battle and runs the loop until
    /// the player's turn.
    /// </summary>
    public EnemyParty StartBattle(EnemyPartySO so)
    {
        // Each call puts a new EnemyParty component on the starter's object. Init, SetData,
        // SetParty and StartBattle then run in that order.
        EnemyParty party = Starter.gameObject.AddComponent<EnemyParty>();
        party.Init();
        party.SetData(so);
        Starter.SetParty(party);
        Starter.StartBattle();
        RunUntil(BattleState.PLAYERTURN);
        return party;
    }

    /// <summary>
    /// Throws InvalidOperationException naming the state when EngineLoop.RunUntil gives up. The
    /// test then fails here instead of asserting on a half-run battle.
    /// </summary>
    public void RunUntil(BattleState state) => Assert(EngineLoop.RunUntil(() => Handler.state == state), "state " + state);

    /// <summary>Attack button, then the enemy's target panel; runs until the state (the player's turn).</summary>
    public void Attack(int enemy = 0, BattleState until = BattleState.PLAYERTURN)
    {
        // The enemy index picks the target panel by its place among EnemyPanels' children.
        UI.OnAttackButton();
        Click(EnemyPanels, enemy);
        RunUntil(until);
    }

    /// <summary>
    /// Invokes the button's onClick directly, with no pointer or selection events.
    /// </summary>
    public static void Click(Transform parent, int i) => parent.GetChild(i).GetComponent<SelectableButton>().onClick.Invoke();

    private static void Assert(bool ok, string what)
    {
        if (!ok) throw new InvalidOperationException("Never reached " + what);
    }
}
