/*
 * Runs one dialogue at a time. StartDialogue shows the panel, blocks player control and the
 * exploration UI, raises the start event and shows the first line through ReadNext. Each ReadNext
 * raises the previous line's event, shows the current line with speaker name, sprite and
 * typewriter reveal, builds answer buttons, and then moves currentIndex to the position of the
 * line's NextLineID; reading at -1 ends the dialogue. While answers are shown, isAnswering blocks
 * Jump and Submit, and a clicked answer sets currentIndex itself before calling ReadNext.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using NorderenLocalization;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Localization.Components;


public class DialogueManager : Singleton<DialogueManager>
{
    public DialogueDatabase database;
    [Header("dialogue")]
    [SerializeField] GameObject dialogueObject;
    [SerializeField] LocalizeStringEvent DialogueLineStringEvent;
    [SerializeField] LocalizeStringEvent SpeakerStringEvent;
    [SerializeField] TextMeshProUGUI SpeakerNameText;
    [SerializeField] TextMeshProUGUI DialogueLineText;
    [SerializeField] Image SpeakerImage;

    [Header("Answer")]
    [SerializeField] Transform AnswersParent;
    [SerializeField] GameObject AnswerPrefab;


    /// <summary>
    /// Array position of the line the next ReadNext will show; -1 means that read ends the
    /// dialogue.
    /// </summary>
    int currentIndex;

    Dialogue currentDialogue;

    bool inDialogue;
    /// <summary>
    /// Set by each created answer button and cleared only by an answer click, so key presses cannot
    /// skip past a choice.
    /// </summary>
    bool isAnswering;

    /// <summary>
    /// Stops Update from reading input while a cutscene has hidden the panel; inDialogue keeps its
    /// value, so Resume can show the panel again.
    /// </summary>
    bool pausedByCutscene;
    // The frame of the last ReadNext: a press in it was already read, e.g. the Submit that clicked an
    // answer before this Update ran.
    int lastReadFrame = -1;

    protected override void Awake()
    {
        base.Awake();
    }
    private void Update()
    {
        if (inDialogue && !pausedByCutscene)
        {
            if (Input.GetButtonDown("Jump") || Input.GetButtonDown("Submit"))
            {
                if (isAnswering || lastReadFrame == Time.frameCount) return;
                ReadNext();
            }
        }
    }

    /// <summary>
    /// Resets prevLineId so the first read does not raise an event from the last line of a previous
    /// dialogue. If GetStartIndex returns -1, the ReadNext at the end closes the dialogue at once.
    /// </summary>
    public void StartDialogue(Dialogue dialogue)
    {
        dialogueObject.SetActive(true);
        inDialogue = true;
        currentIndex = dialogue.GetStartIndex();
        prevLineId = -1;
        currentDialogue = dialogue;
        SpeakerNameText.text = "";
        DialogueLineText.text = "";
        

        Singleton<PlayerController>.Instance.SetState(PlayerControllerState.Dialogue);
        Singleton<ExporationUI>.Instance.AddBlock("Dialogue");
        PlayerController.Instance.AddBlock("Dialogue");
        Singleton<GameEventsManager>.Instance.dialogueEvents.DialogueStart();
        
        
        ReadNext();
    }

    public void EndDialogue()
    {
        inDialogue = false;
        dialogueObject.SetActive(false);

        Singleton<PlayerController>.Instance.SetState(PlayerControllerState.Walk);

        Singleton<ExporationUI>.Instance.RemoveBlock("Dialogue");
        PlayerController.Instance.RemoveBlock("Dialogue");
        Singleton<GameEventsManager>.Instance.dialogueEvents.DialogueEnd();
    }

    /// <summary>
    /// prevLineId holds the array position of the line shown before, so a line's event fires when
    /// the player leaves it. This covers the final read as well, so the last line's event fires
    /// just before EndDialogue.
    /// </summary>
    private void RaiseDialogueEvent()
    {
        if(prevLineId != -1)
        {
            DialogueLine line = currentDialogue.GetDialogueLine(prevLineId);
            if (line.EventID != string.Empty)
            {
                // The local GameEvent asset is raised only if the dialogue has one with this ID,
                // but the global notification is sent either way.
                currentDialogue.GetGameEvent(line.EventID)?.Raise();
                Singleton<GameEventsManager>.Instance.dialogueEvents.DialogueEventRaised(line.EventID);
            }
        }
    }

    /// <summary>
    /// Временно скрывает UI диалога для катсцены
    /// </summary>
    public void PauseDialogueForCutscene()
    {
        pausedByCutscene = true;
        dialogueObject.SetActive(false);
    }

    /// <summary>
    /// Возвращает UI диалога после катсцены
    /// </summary>
    public void ResumeDialogueAfterCutscene()
    {
        pausedByCutscene = false;
        if (inDialogue)
            dialogueObject.SetActive(true);
    }

    public void ReadNext()
    {
        if (isAnswering) return;
        lastReadFrame = Time.frameCount;
        // Sent on every read, including the first one from StartDialogue and the one that ends the
        // dialogue; the cutscene advance step waits on this.
        Singleton<GameEventsManager>.Instance.dialogueEvents.DialogueAdvance();

        if (currentIndex == -1)
        {
            RaiseDialogueEvent();
            EndDialogue();
        }
        else
        {
            RaiseDialogueEvent();

            DialogueLine dialogueLine = currentDialogue.GetDialogueLine(currentIndex);
            // Requires every line's speakerKey to match a speaker, since GetSpeaker returns null
            // otherwise and reading its name then throws.
            SpeakerNameText.text = currentDialogue.GetSpeaker(dialogueLine.speakerKey).name.GetText();
            DialogueLineText.text = dialogueLine.dialogueLocalizedString.GetText();

            // Stops the previous line's reveal so two coroutines never raise maxVisibleCharacters
            // at the same time.
            StopAllCoroutines();
            StartCoroutine(TypeDialogue(dialogueLine.dialogueLocalizedString.GetText()));

            Sprite speakerSprite = null;
            try
            {
                // Resources.Load returns null for a missing path rather than throwing, so the null
                // check below hides the image in that case.
                speakerSprite = Resources.Load<Sprite>("Speaker/" + dialogueLine.speakerSpritePath);
            }
            catch
            {
                Debug.Log("Sprite not found with path:" + dialogueLine.speakerSpritePath);
            }

            if(speakerSprite == null)
            {
                SpeakerImage.enabled = false;
            }
            else
            {
                SpeakerImage.enabled = true;
                SpeakerImage.sprite = speakerSprite;
            }


            // Removes the last line's buttons before new ones are built; a line without answers
            // leaves the list empty and isAnswering unchanged.
            ClearAnswersButtons();

            for(int i = 0; i < dialogueLine.answers.Length; i++)
            {
                DialogueAnswer answer = dialogueLine.answers[i];

                if (answer.conditions == null || DialogueConditionChecker.AreConditionsMet(answer.conditions))
                {
                    var answerObj = CreateAnswerButton(dialogueLine, i);
                    answersObjs.Add(answerObj);
                }
            }

            if (answersObjs.Count > 0)
            {
                // Selects the first answer so keyboard or gamepad navigation starts on a button.
                answersObjs[0].GetComponent<Button>().Select();
            }

            prevLineId = currentIndex;
            // When answers are shown, this value is only a placeholder, because the clicked answer
            // overwrites currentIndex before it reads the next line.
            currentIndex = currentDialogue.GetLineIndex(dialogueLine.NextLineID);

        }
    }
    int prevLineId = -1;
    List<GameObject> answersObjs = new List<GameObject>();

    /// <summary>
    /// The click listeners run in the order they are added: raise the answer's event, clear
    /// isAnswering, set currentIndex from the answer's branches, then call ReadNext. ReadNext
    /// returns early while isAnswering is true, so clearing it must come before the final listener.
    /// </summary>
    GameObject CreateAnswerButton(DialogueLine line, int i)
    {
        isAnswering = true;
        var button = Instantiate(AnswerPrefab, AnswersParent);
        var answer = line.answers[i];
        // Expects the label to be a TextMeshProUGUI on the prefab's first child.
        button.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =
            line.answers[i].dialogueLocalizedString.GetText();

        Button b = button.GetComponent<Button>();
        b.onClick.AddListener(() =>
        {
            currentDialogue.GetGameEvent(answer.EventID)?.Raise();
        });

        b.onClick.AddListener(() =>
        {
            isAnswering = false;
        });


        b.onClick.AddListener(() =>
        {
            currentIndex = currentDialogue.GetLineIndex(DialogueConditionChecker.GetIDFromAnswer(answer));
        });

        b.onClick.AddListener(ReadNext);

        return button;
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays the same during the loop
    /// and every index stays valid.
    /// </summary>
    void ClearAnswersButtons()
    {
        for (int i = 0; i < AnswersParent.childCount; i++)
        {
            Destroy(AnswersParent.GetChild(i).gameObject);
        }
        answersObjs.Clear();
    }

    /// <summary>
    /// Shows one more character per wait of 0.01 s; each wait also lasts at least one frame, so a
    /// 50-character line at 60 fps takes about 0.83 s rather than 0.5 s.
    /// </summary>
    IEnumerator TypeDialogue(string dialogueString)
    {
        DialogueLineText.maxVisibleCharacters = 0;


        foreach (var c in dialogueString)
        {
            DialogueLineText.maxVisibleCharacters++;
            yield return new WaitForSeconds(.01f);
        }
    }
}
