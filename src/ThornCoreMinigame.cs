/*
 * Runs a timed reaction minigame: the player breaks a crystal core by clicking spawned buttons
 * while a cursor, turned with arrow keys or the mouse wheel, lines up with each button's angle.
 * StartMinigame resets state and runs a countdown, after a tutorial shown until the first win,
 * which then starts a timer loop and a spawning loop. Hits advance the core through four stages
 * and spawn rings, and misses cost time. Winning or running out of time stops every coroutine; a
 * win also calls the completion action and closes through MinigameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using System.Security.Cryptography;

public class ThornCoreMinigame : Minigame
{
    /// <summary>
    /// Hits needed per core stage; replaced in StartMinigame by requiredClicks / 4.
    /// </summary>
    int hitsPerStage = 3;

    [Header("Game Settings")]
    public ThornMinigameSettings settings;

    public ThornCoreTapPlace tapPlace;

    [Header("UI References")]
    public RectTransform spawnArea;
    public RectTransform circleSpawnArea;
    public GameObject reactionButtonPrefab;
    public GameObject losePanel;
    public Slider timerSlider;
    public ParticleSystem breakParticles;
    public ParticleSystem[] breakParticlesWin;
    public TextMeshProUGUI CountdownText;
    float timer;
    /// <summary>
    /// True only between the countdown's end and StopGame; gates input, spawning, the timer and hit
    /// handling.
    /// </summary>
    bool isPlaying;

    List<GameObject> gameButtons = new List<GameObject>();
    List<GameObject> gameRings = new List<GameObject>();

    [Header("Core Stages")]
    public Image coreImage;
    public Sprite[] coreStages;
    public GameObject ringPrefab;
    int currentStage;
    int hitsInStage;

    [Header("Button Types")]
    public Sprite[] buttonTypes;

    //Cursor Logic
    public float rotationSpeed = 720f; // скорость вращения (градусов/сек)

    /// <summary>
    /// Cursor rotation in degrees, kept within -90 to 90; buttons compare their own angle against
    /// it.
    /// </summary>
    float cursorAngle = 0f;
    public float CursorAngle => cursorAngle;

    [Header("Cursor Settings")]
    public RectTransform uiCanvas;
    public Image cursorImage;

    [Header("Tutorial")]
    public TutorialInfo MinigameTutorial;

    [Header("Audio")]
    public AudioSource AU;
    public AudioClip breakCrystalClip;
    public AudioClip damageCrystalClip;
    public AudioClip nextStageClip;
    public AudioClip loseClip;
    public AudioClip missClip;
    IEnumerator GameLoop()
    {
        while (isPlaying)
        {
            // Reaching zero calls LoseGame, whose StopGame clears isPlaying and stops this
            // coroutine.
            timer -= Time.deltaTime;
            timerSlider.value = timer;
            if (timer <= 0f) LoseGame();
            yield return null;
        }
    }

    IEnumerator SpawnButtons()
    {
        while (isPlaying)
        {
            SpawnButton();

            yield return new WaitForSeconds(settings.spawnInterval);
        }
    }

    void Update()
    {
        if (!isPlaying) return;
        // At 720 degrees per second the full 180-degree range is crossed in 0.25 s; a scroll tick
        // moves the cursor only for that frame.
        if (Input.GetKey(KeyCode.RightArrow) || Input.mouseScrollDelta.y > 0f)
            cursorAngle += rotationSpeed * Time.deltaTime;
        else if (Input.GetKey(KeyCode.LeftArrow) || Input.mouseScrollDelta.y < 0f)
            cursorAngle -= rotationSpeed * Time.deltaTime;

        // The clamp keeps the cursor within the -90 to 90 range buttons are spawned in.
        cursorAngle = Mathf.Clamp(cursorAngle, -90f, 90f);
        cursorImage.rectTransform.rotation = Quaternion.Euler(0, 0, cursorAngle);
        Vector2 localPoint;
        Camera cam = null;

        // Overlay canvases need a null camera for the screen-to-local conversion; camera-space
        // canvases need their world camera.
        if (uiCanvas.GetComponent<Canvas>().renderMode == RenderMode.ScreenSpaceCamera)
            cam = uiCanvas.GetComponent<Canvas>().worldCamera;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(uiCanvas,
            (Vector2)Input.mousePosition, cam, out localPoint);

        cursorImage.rectTransform.anchoredPosition = localPoint;
    }

    // ---------------- СПАВН КНОПОК ----------------

    void SpawnButton()
    {
        // случайная позиция на экране внутри области спавна
        Vector2 randomPos = new Vector2(
            Random.Range(-spawnArea.rect.width / 2f, spawnArea.rect.width / 2f),
            Random.Range(-spawnArea.rect.height / 2f, spawnArea.rect.height / 2f));

        // создаём кнопку
        GameObject btnObj = Instantiate(reactionButtonPrefab, spawnArea);
        btnObj.GetComponent<RectTransform>().anchoredPosition = randomPos;

        // Integer overload, so the angle is a whole number from -90 to 90 inclusive, matching the
        // cursor's clamp.
        int randomAngle = Random.Range(-90, 91);

        btnObj.GetComponent<ThornCoreMinigameButton>().Init(this, settings.buttonLifetime, randomAngle, settings.maxButtonDiff);

        gameButtons.Add(btnObj);
    }

    // вызывается при нажатии на кнопку
    public void OnButtonClicked(Vector2 position)
    {
        // Buttons left after the game stops must not advance stages or win it again.
        if (!isPlaying)
            return;
        bool nextStage = false;
        // Example: with requiredClicks 15, hitsPerStage is 3 by integer division, so four stage
        // advances take 12 hits. If requiredClicks is below 4, hitsPerStage is 0 and every hit
        // advances a stage.
        hitsInStage++;
        breakParticles.gameObject.transform.position = position;
        breakParticles.Play();
        if (hitsInStage >= hitsPerStage)
        {
            hitsInStage = 0;
            currentStage++;
            AU.PlayOneShot(nextStageClip);
            nextStage = true;
            // Guarded because stage 4 is reached before the win check and may have no sprite.
            if (currentStage < coreStages.Length)
            {
                coreImage.sprite = coreStages[currentStage];
            }
            // The first stage advance brings a ring up from below and the third one down from
            // above.
            if (currentStage == 1)
            {
                SpawnRing(false);
            }
            else if (currentStage == 3)
            {
                SpawnRing(true);
            }
            if (currentStage >= 4)
            {
                WinGame();
                return;
            }
        }
        // A hit that advances a stage plays only the stage sound, not the damage sound.
        if (!nextStage)
        {
            AU.PlayOneShot(damageCrystalClip);
        }
    }

    public void OnButtonMissed()
    {
        if (!isPlaying)
            return;
        // Clamped at zero so the slider never goes negative; GameLoop then loses on its next
        // frame.
        timer -= settings.penaltyTime;
        if (timer < 0f) timer = 0f;
        AU.PlayOneShot(missClip);
    }

    void SpawnRing(bool isTop)
    {
        GameObject ring = Instantiate(ringPrefab);
        ring.transform.SetParent(circleSpawnArea, false);

        RectTransform r = ring.GetComponent<RectTransform>();

        // Rings start 1200 units past the area's edge and stop at height / 1.5 from centre; for
        // example, height 600 gives a bottom ring moving from -1500 to -400.
        float startY = isTop
            ? circleSpawnArea.rect.height / 2 + 1200
            : -circleSpawnArea.rect.height / 2 - 1200;

        float targetY = isTop
            ? circleSpawnArea.rect.height / 1.5f
            : -circleSpawnArea.rect.height / 1.5f;

        r.anchoredPosition = new Vector2(0, startY);
        ring.GetComponent<ThornRing>().Init(new Vector2(0, startY), new Vector2(0, targetY));

        gameRings.Add(ring);
    }

    void WinGame()
    {
        AU.PlayOneShot(breakCrystalClip);
        foreach (var part in breakParticlesWin)
        {
            part.Play();
        }
        GameFlags.Instance.SetFlag("ThornCoreMinigameTutorialEnd");
        StopGame();
        // Started after StopGame, since StopGame stops every coroutine on this object and would
        // end it otherwise.
        StartCoroutine(PreparationForCloseGame());
    }

    void LoseGame()
    {
        AU.PlayOneShot(loseClip);
        StopGame();
        losePanel.SetActive(true);
    }

    void StopGame()
    {
        cursorImage.gameObject.SetActive(false);
        Cursor.visible = true;
        isPlaying = false;
        StopAllCoroutines();
    }


    public override void StartMinigame(System.Action OnCompleteMinigame, string gameSettings = "")
    {
        if (!string.IsNullOrEmpty(gameSettings))
        {
            // Settings arrive as JSON and overwrite the serialized values field by field, so they
            // persist for later restarts.
            settings.SetNewSettings(JsonUtility.FromJson<ThornMinigameSettings>(gameSettings));
        }
        // Removes buttons and rings left over from a previous run.
        ClearPrefabs();
        OnCompleteAction = OnCompleteMinigame;
        cursorImage.gameObject.SetActive(false);
        UIObject.SetActive(true);
        currentStage = 0;
        hitsInStage = 0;
        coreImage.sprite = coreStages[currentStage];
        timer = settings.totalTime;

        timerSlider.maxValue = settings.totalTime;
        timerSlider.value = settings.totalTime;
        hitsPerStage = settings.requiredClicks / 4;
        losePanel.SetActive(false);
        StartCoroutine(PreparationCountdown());

    }
    IEnumerator PreparationCountdown()
    {
        if (!GameFlags.Instance.HasFlag("ThornCoreMinigameTutorialEnd"))
        {
            TutorialInfoManager.Instance.ActivateTutorial(MinigameTutorial);
            // Play waits until the tutorial panel is closed.
            yield return new WaitUntil(() => !TutorialInfoManager.Instance.TutorialPanelObject.activeSelf);
        }
        // Shows 3, 2, 1, one second each, before play begins.
        float countdown = 3f;
        CountdownText.gameObject.SetActive(true);
        while (countdown > 0f)
        {
            CountdownText.text = Mathf.Ceil(countdown).ToString();
            yield return new WaitForSeconds(1f);
            countdown -= 1f;
        }
        CountdownText.gameObject.SetActive(false);
        cursorImage.gameObject.SetActive(true);
        // The system cursor is hidden while the custom cursor image follows the mouse; StopGame
        // shows it again.
        Cursor.visible = false;
        isPlaying = true;
        StartCoroutine(GameLoop());
        StartCoroutine(SpawnButtons());
    }

    IEnumerator PreparationForCloseGame()
    {
        // The completion action runs at once; the UI closes three seconds later through the
        // manager's transition.
        OnCompleteAction();
        yield return new WaitForSeconds(3f);
        CloseMinigame();
    }

    public override void CloseMinigame()
    {
        ClearPrefabs();
        MinigameManager.Instance.EndMinigame(() => UIObject.SetActive(false));
    }

    public override void RestartMinigame()
    {
        // An empty settings string keeps the current settings and completion action.
        StartMinigame(OnCompleteAction, "");
    }
    void ClearPrefabs()
    {
        // Уничтожаем старые кольца
        foreach (var ring in gameRings)
        {
            if (ring != null)
                Destroy(ring);
        }

        // Уничтожаем объекты кнопок
        foreach (var button in gameButtons)
        {
            if (button != null)
                Destroy(button);
        }

        gameRings.Clear();
        gameButtons.Clear();
    }
    [System.Serializable]
    public class ThornMinigameSettings
    {
        public void SetNewSettings(ThornMinigameSettings newSettings)
        {
            requiredClicks = newSettings.requiredClicks;
            totalTime = newSettings.totalTime;
            buttonLifetime = newSettings.buttonLifetime;
            spawnInterval = newSettings.spawnInterval;
            penaltyTime = newSettings.penaltyTime;
            maxButtonDiff = newSettings.maxButtonDiff;
        }
        public int requiredClicks = 15;
        public float totalTime = 20f;
        public float buttonLifetime = 1.2f;
        public float spawnInterval = 0.8f;
        public float penaltyTime = 1f;
        public float maxButtonDiff = 15f;
    }
}
