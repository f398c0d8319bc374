using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Base of every test: a fresh engine world and save folder, and the host's ways to build the
/// scene objects a job needs (fields set as a scene file sets them, before Awake).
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

    protected static T Set<T>(T target, string field, object value) => EngineLoop.SetField(target, field, value);

    protected static T Asset<T>() where T : ScriptableObject => EngineLoop.Asset(() => ScriptableObject.CreateInstance<T>());

    protected static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// The game root's event hub, sounds and black transition (its clip covers the screen at 0.5 s
    /// and calls TransitionImage.InvokeEvent, for both the "BlackTransition" and battle "active" triggers).
    /// </summary>
    protected static void BuildCore()
    {
        EngineLoop.Deferred(() =>
        {
            GameObject root = new GameObject("GameRoot");
            root.AddComponent<GameEventsManager>();
            root.AddComponent<AudioSource>();
            root.AddComponent<SoundsManager>();
            GameObject transition = new GameObject("Transition");
            Animator animator = transition.AddComponent<Animator>();
            foreach (string trigger in new[] { "BlackTransition", "active" })
            {
                AnimationClip clip = new AnimationClip { name = trigger, length = 1f };
                clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "InvokeEvent" });
                animator.AddClip(trigger, clip);
            }
            Set(transition.AddComponent<TransitionImage>(), "animator", animator);
        });
    }
}
