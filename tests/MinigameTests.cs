/*
 * Builds the thorn-core minigame with its activator, minigame manager, tutorial panel, player and
 * flags, then plays it through the activator and checks what the scene shows at each step. Build
 * must run before anything else in a test, because it fills the game and tutorial fields that
 * NextButton, Aim and the assertions read, and it counts completion callbacks in completed. One
 * test lands four aimed hits for a win. The other misses, lets the time run out and restarts. Aim
 * moves the cursor through simulated arrow keys frame by frame, so a hit depends on the cursor
 * reaching the button's angle first.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.UI;
using Xunit;

public class MinigameTests : GameTest
{
    /// <summary>
    /// The first test expects this flag to be set only by the win; the second test sets it up front
    /// so that no tutorial opens.
    /// </summary>
    private const string Seen = "ThornCoreMinigameTutorialEnd";
    private ThornCoreMinigame game;
    private TutorialInfoManager tutorial;
    /// <summary>
    /// Four distinct core sprites, one per stage; the tests compare them by reference, so stages[n]
    /// tells which stage the core image shows.
    /// </summary>
    private Sprite[] stages = Enumerable.Range(0, 4).Select(i => Sprite.Create(null, default, default)).ToArray();
    /// <summary>
    /// The onCompleteMinigame listener wired in Build increments this, and a win is expected to
    /// raise it exactly once.
    /// </summary>
    private int completed;

    /// <summary>
    /// Adds the component on a new object that also carries a RectTransform, as UI elements need,
    /// and parents it when a parent is given.
    /// </summary>
    private static T UI<T>(string name, Transform parent = null) where T : Component => Add<T>(name, parent, typeof(RectTransform));

    private ThornCoreMinigameActivator Build()
    {
        BuildCore();
        // The button prefab is made as an asset with the Circle and Line child images it looks
        // for.
        GameObject button = EngineLoop.Asset(() =>
        {
            var b = UI<ThornCoreMinigameButton>("Button");
            UI<Image>("Circle", b.transform);
            UI<Image>("Line", b.transform);
            return b.gameObject;
        });
        GameObject ring = EngineLoop.Asset(() => UI<ThornRing>("Ring").gameObject);
        TutorialInfo info = Asset<TutorialInfo>();
        info.Pages = new[] { new TutorialInfo.InfoPage { PageDescription = new LocalizedString() } };
        ThornCoreMinigameActivator activator = null;
        // The scene objects are created in one deferred step so they all exist together before
        // their first frame runs.
        EngineLoop.Deferred(() =>
        {
            Add<PlayerController>("Player");
            Add<GameFlags>("Flags");
            Add<ExporationUI>("HUD");
            tutorial = AddHelpPanel();

            game = UI<ThornCoreMinigame>("Minigame");
            game.MinigameName = "Thorn";
            game.UIObject = new GameObject("MinigameUI");
            game.tapPlace = UI<ThornCoreTapPlace>("Tap");
            game.tapPlace.game = game;
            game.spawnArea = (RectTransform)UI<Image>("Spawn").transform;
            game.circleSpawnArea = (RectTransform)UI<Image>("Circle").transform;
            game.reactionButtonPrefab = button;
            game.ringPrefab = ring;
            game.losePanel = new GameObject("Lose");
            game.timerSlider = UI<Slider>("Timer");
            game.breakParticles = Add<ParticleSystem>("Break");
            game.breakParticlesWin = new[] { Add<ParticleSystem>("Win") };
            game.CountdownText = UI<TextMeshProUGUI>("Countdown");
            game.coreImage = UI<Image>("Core");
            game.coreStages = stages;
            game.uiCanvas = (RectTransform)UI<Canvas>("Canvas").transform;
            game.cursorImage = UI<Image>("Cursor");
            game.MinigameTutorial = info;
            game.AU = Add<AudioSource>("Audio");
            // The manager's minigames list holds this game, and the activator's minigameName
            // "Thorn" matches MinigameName so StartMinigame can find it.
            Set(Add<MinigameManager>("Minigames"), "minigames", new Minigame[] { game });

            activator = Add<ThornCoreMinigameActivator>("Core");
            Set(activator, "minigameName", "Thorn");
            // Four clicks win within ten seconds, and each miss takes four seconds off the timer,
            // which the second test checks.
            Set(activator, "settings", new ThornCoreMinigame.ThornMinigameSettings
            {
                requiredClicks = 4, totalTime = 10f, buttonLifetime = 5f, spawnInterval = 0.5f, penaltyTime = 4f
            });
            var done = new UnityEvent();
            done.AddListener(() => completed++);
            Set(activator, "onCompleteMinigame", done);
        });
        return activator;
    }

    private ThornCoreMinigameButton NextButton()
    {
        // Buttons spawn on the game's own schedule, so this waits frame by frame until one exists.
        EngineLoop.RunUntil(() => Object.FindObjectOfType<ThornCoreMinigameButton>() != null);
        return Object.FindObjectOfType<ThornCoreMinigameButton>();
    }

    // Turns the cursor with the arrow keys until it points within 8 degrees of angle.
    private void Aim(float angle)
    {
        // CursorAngle is read again after every frame, so the direction is rechecked each step;
        // the loop ends only when the arrow keys have moved the cursor close enough.
        while (Mathf.Abs(game.CursorAngle - angle) > 8f)
        {
            // Only one arrow key is held at a time, chosen by the side of the cursor the target
            // lies on; both keys are released after the loop so no turning carries into later
            // frames.
            bool right = angle > game.CursorAngle;
            Input.SetKey(KeyCode.RightArrow, right);
            Input.SetKey(KeyCode.LeftArrow, !right);
            EngineLoop.Frame();
        }
        Input.SetKey(KeyCode.RightArrow, false);
        Input.SetKey(KeyCode.LeftArrow, false);
    }

    [Fact]
    public void HitsWithinTheAngleBreakTheCoreAndAWinSetsTheFlagCallsBackAndCloses()
    {
        ThornCoreMinigameActivator activator = Build();
        activator.StartMinigame();
        Assert.Equal(PlayerStates.BUSY, PlayerController.Instance.State);
        // 0.6 seconds lets the UI appear, and the tutorial panel too, since the flag is not set
        // yet.
        EngineLoop.RunSeconds(0.6f);
        Assert.True(game.UIObject.activeSelf);
        Assert.True(tutorial.TutorialPanelObject.activeSelf);

        // The tutorial has a single page, so moving past it closes it and starts the countdown at
        // 3; no button may spawn before the countdown ends.
        tutorial.ToNextPage();
        EngineLoop.RunFrames(2);
        Assert.Equal("3", game.CountdownText.text);
        Assert.Null(Object.FindObjectOfType<ThornCoreMinigameButton>());
        EngineLoop.RunSeconds(3f);
        Assert.False(game.CountdownText.gameObject.activeSelf);
        Assert.True(game.cursorImage.gameObject.activeSelf);

        // These are the expected ring counts after hits one to three, paired with stages[1] to
        // stages[3].
        int[] rings = { 1, 1, 2 };
        for (int stage = 1; stage < 4; stage++)
        {
            ThornCoreMinigameButton button = NextButton();
            Aim(button.angle);
            button.OnPointerClick(null);
            Assert.Same(stages[stage], game.coreImage.sprite);
            Assert.Equal(rings[stage - 1], Object.FindObjectsOfType<ThornRing>().Length);
        }
        // Three hits are not yet a win, so the flag is still clear here.
        Assert.False(GameFlags.Instance.HasFlag(Seen));
        ThornCoreMinigameButton last = NextButton();
        Aim(last.angle);
        last.OnPointerClick(null);

        Assert.True(GameFlags.Instance.HasFlag(Seen));
        Assert.Equal(1, completed);
        Assert.False(game.cursorImage.gameObject.activeSelf);
        // The UI closes some time after the win; 3.6 seconds is enough for it to close, for the
        // rings to be removed and for the player to leave the busy state.
        EngineLoop.RunSeconds(3.6f);
        Assert.False(game.UIObject.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<ThornRing>());
        Assert.Equal(PlayerStates.NONE, PlayerController.Instance.State);
    }

    [Fact]
    public void MissesCostTimeATimeOutShowsTheLosePanelAndRestartPlaysAgain()
    {
        ThornCoreMinigameActivator activator = Build();
        // Setting the flag first skips the tutorial, so 3.6 seconds covers the start and the
        // three-second countdown.
        GameFlags.Instance.SetFlag(Seen);
        activator.StartMinigame();
        EngineLoop.RunSeconds(3.6f);
        Assert.False(tutorial.TutorialPanelObject.activeSelf);

        ThornCoreMinigameButton button = NextButton();
        // Aims 45 degrees to one side of the button, well outside the 8-degree tolerance, so the
        // click is a miss.
        Aim(button.angle > 0f ? button.angle - 45f : button.angle + 45f);
        float before = game.timerSlider.value;
        button.OnPointerClick(null);
        EngineLoop.Frame();
        // The expected drop of 4.02 includes the penaltyTime of 4 set in Build, and it is compared
        // to three decimals.
        Assert.Equal(before - 4.02f, game.timerSlider.value, 3);
        Assert.Same(stages[0], game.coreImage.sprite);
        ThornCoreMinigameButton leftover = NextButton();

        // Two taps on empty space are expected to use up the time left after the first penalty,
        // which ends the game in a loss.
        game.tapPlace.OnPointerClick(null);
        game.tapPlace.OnPointerClick(null);
        EngineLoop.RunFrames(2);
        Assert.True(game.losePanel.activeSelf);
        Assert.True(Cursor.visible);
        // Once the game is lost, even a click at the exact cursor angle must not advance the core.
        leftover.angle = game.CursorAngle;
        leftover.OnPointerClick(null);
        Assert.Same(stages[0], game.coreImage.sprite);

        game.RestartMinigame();
        EngineLoop.Frame();
        Assert.False(game.losePanel.activeSelf);
        // Restart refills the slider to totalTime and removes leftover buttons; new buttons come
        // only after the countdown, and the cursor is hidden again.
        Assert.Equal(10f, game.timerSlider.value);
        Assert.Null(Object.FindObjectOfType<ThornCoreMinigameButton>());
        EngineLoop.RunSeconds(3.1f);
        Assert.NotNull(Object.FindObjectOfType<ThornCoreMinigameButton>());
        Assert.False(Cursor.visible);
    }
}
