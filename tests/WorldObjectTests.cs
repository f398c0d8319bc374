/*
 * Checks the world's scripted objects: the dark crystal and the tilemap changer, which swap tiles
 * partway through a timed transition, the game-event to bool relay and the stat checker, flag
 * notifications, the light pulse, the vignette fade, the wind zone and enemy steps. Map, Switch
 * and Has build one-row tilemaps with tiles at given x positions and copier pairs that move tiles
 * from a template map into a target. This lets each test read tile presence at an x after running
 * the loop for set times.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.Tilemaps;
using Xunit;
using static DarkCrystal;
using LightState = LightTransition.LightState;

public class WorldObjectTests : GameTest
{
    /// <summary>
    /// One shared tile fills every map, since only whether a cell has a tile matters.
    /// </summary>
    private readonly Tile tile = Asset<Tile>();

    private Tilemap Map(string name, params int[] xs)
    {
        Tilemap map = Add<Tilemap>(name);
        foreach (int x in xs)
            map.SetTile(new Vector3Int(x, 0, 0), tile);
        return map;
    }

    /// <summary>
    /// Switch returns a one-element array. The crystal test takes [0] from two calls to combine a
    /// copy switcher and a delete switcher.
    /// </summary>
    private static TilemapSwitcher[] Switch(Tilemap template, Tilemap target, TilemapSwitcher.TilemapCopierState state) =>
        new[] { new TilemapSwitcher { TilemapCopier = new TilemapCopier { templateMap = template, targetMap = target }, OnActiveState = state } };

    private bool Has(Tilemap map, int x) => map.HasTile(new Vector3Int(x, 0, 0));

    [Fact]
    public void DarkCrystalFadesItsLightAndSwapsSpriteAndTilesBehindTheTransition()
    {
        BuildCore();
        Sprite on = Sprite.Create(null, default, default), off = Sprite.Create(null, default, default);
        Tilemap target = Map("Target", 1, 2);
        DarkCrystal crystal = null;
        Light2D light = null;
        EngineLoop.Deferred(() =>
        {
            crystal = Add<DarkCrystal>("Crystal");
            light = crystal.gameObject.AddComponent<Light2D>();
            light.intensity = 0f;
            light.lightType = Light2D.LightType.Global;
            // On activation, the crystal copies the template's x=0 into the target and deletes the
            // Rocks map's x=2 from it. The target starts with tiles at 1 and 2.
            Set(crystal, "SpriteRenderer", crystal.gameObject.AddComponent<SpriteRenderer>(), "lightAnim", crystal.gameObject.AddComponent<LightTransition>(),
                "activedSprite", on, "disabledSprite", off, "normalLight", new LightState { intensity = 2f }, "disabledLight", new LightState { intensity = 0f },
                "onActiveTilemap", new[] { Switch(Map("Template", 0), target, TilemapSwitcher.TilemapCopierState.Copy)[0],
                    Switch(Map("Rocks", 2), target, TilemapSwitcher.TilemapCopierState.Delete)[0] });
        });
        SpriteRenderer sprite = crystal.GetComponent<SpriteRenderer>();

        // At 0.3s the light is partway up, between 0.5 and 0.7, and the light type, sprite and
        // tiles are still unchanged.
        crystal.ChangeState();
        EngineLoop.RunSeconds(0.3f);
        Assert.InRange(light.intensity, 0.5f, 0.7f);
        Assert.Equal(Light2D.LightType.Global, light.lightType);
        Assert.Null(sprite.sprite);
        Assert.False(Has(target, 0));
        // By 0.6s the sprite has switched and the tiles have swapped: x=0 is copied in and x=2 is
        // removed.
        EngineLoop.RunSeconds(0.3f);
        Assert.Same(on, sprite.sprite);
        Assert.True(Has(target, 0) && !Has(target, 2));
        // By 1.1s the light settles at normalLight's 2 and has become a Point light.
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(2f, light.intensity);
        Assert.Equal(Light2D.LightType.Point, light.lightType);

        // Toggling back runs the same transition in reverse. It ends with the off sprite and
        // intensity 0, removes the copied x=0 and restores the deleted x=2, leaving tiles at 1 and
        // 2.
        crystal.ChangeState();
        EngineLoop.RunSeconds(1.1f);
        Assert.Same(off, sprite.sprite);
        Assert.Equal(0f, light.intensity);
        Assert.False(Has(target, 0));
        Assert.True(Has(target, 1) && Has(target, 2));
    }

    [Fact]
    public void TileChangerInDeleteModeClearsTheTilesThenBringsThemBackAndRaisesItsEvent()
    {
        BuildCore();
        Tilemap target = Map("Target", 0, 1);
        int raised = 0;
        var changer = Add<TilemapTileChanger>("Changer");
        var activated = new UnityEvent();
        activated.AddListener(() => raised++);
        Set(changer, "OnActivateTilemap", Switch(Map("Template", 0), target, TilemapSwitcher.TilemapCopierState.Delete), "OnActivateEvent", activated);

        // In Delete mode the template's x=0 stays in the target at 0.3s and is gone by 0.6s. x=1,
        // absent from the template, is untouched, and the event is raised once.
        changer.OnActivate();
        EngineLoop.RunSeconds(0.3f);
        Assert.True(Has(target, 0));
        EngineLoop.RunSeconds(0.3f);
        Assert.False(Has(target, 0));
        Assert.True(Has(target, 1));
        Assert.Equal(1, raised);

        // A second activation brings x=0 back after the same 0.6s and raises the event again, for
        // 2 in total.
        changer.OnActivate();
        EngineLoop.RunSeconds(0.6f);
        Assert.True(Has(target, 0));
        Assert.Equal(2, raised);
    }

    [Fact]
    public void TheRaisedEventCallsTheListenerOfTheBoolAndTheCheckerSetsItOnlyWhenEveryLevelIsMet()
    {
        var heard = new List<string>();
        GameEvent raised = Asset<GameEvent>();
        BoolState state = Add<BoolState>("Door");
        var checker = Set(Add<PlayerStatisticChecker>("Checker"), "Requirements", new[]
        {
            new StatisticToCheck { StatToCheck = StatToChange.Discernment, NeedLVL = 2 },
            new StatisticToCheck { StatToCheck = StatToChange.Reaction, NeedLVL = 2 }
        });
        // Reaction level 1 is below the needed 2, so the first check fails whatever the other stat
        // holds.
        var unit = new PlayerUnit { unitUpgrade = JsonUtility.FromJson<UnitUpgrade>("{'Discrisment':{'Level':3},'Reaction':{'Level':1}}") };
        GameObject holder = new GameObject("Party");
        // The holder is inactive, so the AllyParty added to it does not get Awake or OnEnable
        // before units is set.
        holder.SetActive(false);
        Add<Player>("Player").AllyParty = Set(holder.AddComponent<AllyParty>(), "units", new List<Unit> { unit });
        EngineLoop.Deferred(() =>
        {
            var onEvent = Add<GameEventListener>("OnRaised");
            onEvent.Event = raised;
            var boolEvent = Set(onEvent.gameObject.AddComponent<BoolStateEvent>(), "boolState", state);
            // Each raise of the GameEvent runs RaiseEvent. The test expects it to call the
            // listener named after the bool's current value.
            onEvent.Response.AddListener(boolEvent.RaiseEvent);
            foreach (string side in new[] { "True", "False" })
            {
                var listener = Add<GameEventListener>(side);
                listener.Response.AddListener(() => heard.Add(side));
                Set(boolEvent, "gameEventListenerOn" + side, listener);
            }
        });

        // The first check sets the bool false, and the raise is heard as "False". Raising Reaction
        // to 2 meets both levels, so the second check sets it true and the raise is heard as
        // "True".
        checker.SetBool(state);
        raised.Raise();
        unit.unitUpgrade.Reaction.Level = 2;
        checker.SetBool(state);
        raised.Raise();

        Assert.Equal(new[] { "False", "True" }, heard);
        Assert.True(state.Bool);
    }

    [Fact]
    public void GameFlagsTellListenersOfSetClearAndResetButNotOfALoad()
    {
        var heard = new List<string>();
        GameFlags flags = Add<GameFlags>("Flags");
        flags.onUpdateFlags += heard.Add;
        flags.SetFlag("door");
        Assert.True(flags.HasFlag("door"));
        flags.ClearFlag("door");
        flags.SetFlag("key");
        flags.ResetAll();
        Assert.False(flags.HasFlag("key"));
        flags.LoadFlags(new List<string> { "gate" });
        Assert.True(flags.HasFlag("gate"));
        // Set and clear each report the flag name, so "door" appears twice, then "key". ResetAll
        // reports an empty string, and LoadFlags reports nothing even though "gate" is now set.
        Assert.Equal(new[] { "door", "door", "key", "" }, heard);
    }

    [Fact]
    public void LightPulseSwingsTheVolumeAroundItsBase()
    {
        Light2D light = Add<Light2D>("Lamp");
        light.gameObject.AddComponent<LightPulse>();
        var seen = new List<float>();
        // Over 400 frames the volume intensity stays within 0.3 of 1 and goes past 0.2 both above
        // and below it. This shows the pulse actually swings but stays bounded.
        for (int i = 0; i < 400; i++)
        {
            EngineLoop.Frame();
            seen.Add(light.volumeIntensity);
        }
        Assert.All(seen, v => Assert.InRange(v, 0.7f, 1.3f));
        Assert.True(seen.Exists(v => v < 0.8f) && seen.Exists(v => v > 1.2f));
    }

    [Fact]
    public void VignetteChangerFadesTheSmoothnessOverItsDuration()
    {
        VolumeProfile profile = Asset<VolumeProfile>();
        Vignette vignette = profile.Add<Vignette>();
        EngineLoop.Deferred(() =>
        {
            var volume = Add<Volume>("Volume");
            volume.profile = profile;
            Set(Add<CameraVolumeManager>("Camera"), "volume", volume);
        });
        var changer = Set(Add<CameraVignetteChanger>("Zone"), "smoothness", 1f, "duration", 1f);
        // One frame passes before ChangeVignette, letting Start run on the newly added components.
        EngineLoop.Frame();

        changer.ChangeVignette();
        EngineLoop.RunSeconds(0.5f);
        // Halfway through the 1 second, the smoothness is near 0.6, about midway from Vignette's
        // default 0.2 to the target 1.
        Assert.InRange(vignette.smoothness.value, 0.55f, 0.65f);
        EngineLoop.RunSeconds(0.6f);
        // After the full duration it sits exactly on the target.
        Assert.Equal(1f, vignette.smoothness.value);
    }

    [Fact]
    public void WindZonePlaysOnlyLeavesWithParticles()
    {
        WindZone zone = Add<WindZone>("Wind");
        var leaves = Add<BoxCollider2D>("Leaves");
        var other = Add<BoxCollider2D>("Bush");
        leaves.tag = "Leaves";
        // Both colliders have a ParticleSystem, so only the "Leaves" tag decides which one plays.
        foreach (var c in new[] { leaves, other })
        {
            c.gameObject.AddComponent<ParticleSystem>();
            zone.gameObject.SendMessage("OnTriggerEnter2D", c);
        }
        Assert.True(leaves.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(other.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void EnemyAIStepsCellByCellTowardItsTargetAndStaysOnArrival()
    {
        Transform target = new GameObject("Player").transform;
        target.position = new Vector3(2f, 2f, 0f);
        Transform enemy = null;
        EngineLoop.Deferred(() => enemy = Set(Add<EnemyAI>("Enemy"), "target", target).transform);
        NavMeshAgent agent = enemy.gameObject.AddComponent<NavMeshAgent>();

        EngineLoop.RunSeconds(0.2f);
        // With the target at (2,2), the first step after 0.2s heads one cell along x, to (1,0,0),
        // rather than straight at the target.
        Assert.Equal(new Vector3(1f, 0f, 0f), agent.destination);
        // The enemy reaches the target's exact position within the 100 bound.
        Assert.True(EngineLoop.RunUntil(() => enemy.position == target.position, 100));
        // Once arrived, the enemy does not follow the target's one-cell move and holds at (2,2)
        // over a full second.
        target.position = new Vector3(3f, 2f, 0f);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(new Vector3(2f, 2f, 0f), enemy.position);
    }
}
