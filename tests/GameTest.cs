using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

/// <summary>
/// Base of every test: a fresh engine world and save folder, and the host's ways to build the
/// scene objects a test needs (fields set as a scene file sets them, before Awake). The builders
/// (BattleWorld, SaveWorld, ...) use these helpers too.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = dataPath;
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(dataPath))
            Directory.Delete(dataPath, true);
    }

    /// <summary>Sets serialized fields from name, value pairs.</summary>
    internal static T Set<T>(T target, params object[] fieldValues)
    {
        for (int i = 0; i < fieldValues.Length; i += 2)
            EngineLoop.SetField(target, (string)fieldValues[i], fieldValues[i + 1]);
        return target;
    }

    internal static T Asset<T>() where T : ScriptableObject => EngineLoop.Asset(() => ScriptableObject.CreateInstance<T>());

    /// <summary>A new object with the parts and the component (or its transform), under the parent if one is given.</summary>
    internal static T Add<T>(string name, Component parent = null, params Type[] parts) where T : Component
    {
        GameObject go = new GameObject(name, parts);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        return go.transform is T t ? t : go.AddComponent<T>();
    }

    internal static AnimationClip Clip(string name, float length, float eventTime, string callback)
    {
        AnimationClip clip = new AnimationClip { name = name, length = length };
        clip.AddEvent(new AnimationEvent { time = eventTime, functionName = callback });
        return clip;
    }

    /// <summary>
    /// The game root (kept across scenes): event hub, sounds and black transition (its clip covers the screen
    /// at 0.5 s and calls TransitionImage.InvokeEvent, for both the "BlackTransition" and battle "active" triggers).
    /// </summary>
    internal static void BuildCore()
    {
        EngineLoop.Deferred(() =>
        {
            GameObject root = new GameObject("GameRoot");
            UnityEngine.Object.DontDestroyOnLoad(root);
            root.AddComponent<GameEventsManager>();
            root.AddComponent<AudioSource>();
            root.AddComponent<SoundsManager>();
            Animator animator = Add<Animator>("Transition", root.transform);
            foreach (string trigger in new[] { "BlackTransition", "active" })
                animator.AddClip(trigger, Clip(trigger, 1f, 0.5f, "InvokeEvent"));
            Set(animator.gameObject.AddComponent<TransitionImage>(), "animator", animator);
        });
    }

    /// <summary>The player object with its controller and the party the hero leads.</summary>
    internal static Player AddPlayer(UnitData hero, params Type[] parts)
    {
        GameObject go = new GameObject("Player", parts) { tag = "Player" };
        go.AddComponent<PlayerController>();
        Player player = go.AddComponent<Player>();
        player.AllyParty = Set(go.AddComponent<AllyParty>(), "playerUnitPrefab", hero);
        return player;
    }

    /// <summary>The hidden help pages panel holding its name, page and button texts and its image.</summary>
    protected static TutorialInfoManager AddHelpPanel()
    {
        TutorialInfoManager help = Add<TutorialInfoManager>("Help");
        Transform panel = Add<Transform>("Panel", help);
        foreach (string f in new[] { "tutorialNameText", "tutorialDescriptionText", "tutorialButtonText" })
            Set(help, f, Add<TextMeshProUGUI>(f, panel).gameObject.AddComponent<LocalizeStringEvent>());
        (help.TutorialPanelObject = panel.gameObject).SetActive(false);
        return Set(help, "tutorialImage", Add<Image>("Image", panel));
    }

    /// <summary>A list cell prefab (item, spell, panel): button, image and localized label.</summary>
    internal static GameObject CellPrefab() => EngineLoop.Asset(() =>
    {
        BattleUICell c = Add<BattleUICell>("Cell");
        (c.Button, c.Image, c.LocalString) = (c.gameObject.AddComponent<SelectableButton>(), c.gameObject.AddComponent<Image>(), c.gameObject.AddComponent<LocalizeStringEvent>());
        return c.gameObject;
    });
}
