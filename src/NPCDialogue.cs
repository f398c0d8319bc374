/*
 * Holds the dialogue this NPC will play and passes start, pause and resume requests to the
 * DialogueManager singleton. It saves the current dialogue as its database ID, so the dialogue can
 * be looked up again by ID on load.
 */
using UnityEngine;

public class NPCDialogue : StateObject, ISaveStateObject
{

    [SerializeField]
    private Dialogue currentDialogue;

    public void StartDialogue()
    {

        Singleton<DialogueManager>.Instance.StartDialogue(currentDialogue);

    }

    public void ChangeDialogue(Dialogue dialogue)
    {

        currentDialogue = dialogue;

    }

    public void PauseDialogue()
    {

        Singleton<DialogueManager>.Instance.PauseDialogueForCutscene();

    }

    public void ResumeDialogue()
    {

        Singleton<DialogueManager>.Instance.ResumeDialogueAfterCutscene();

    }

    public override void OnLoadState()
    {

        // With SaveState off, the object keeps whatever dialogue it already has.
        if (!SaveState)
            return;

        NPCDialogueData data = JsonUtility.FromJson<NPCDialogueData>(Singleton<SaveManager>.Instance.GetGameData().StateObjectsData.GetStateByID[id]);
        
        // An ID the database does not resolve leaves the current dialogue unchanged.
        if (Singleton<DialogueManager>.Instance.database.GetDialogue(data.id) != null)
            currentDialogue = Singleton<DialogueManager>.Instance.database.GetDialogue(data.id);
    
    }

    public override string GetState()
    {

        // NPCID records this object's ID, but OnLoadState reads back only the dialogue id.
        return JsonUtility.ToJson(new NPCDialogueData(
            Singleton<DialogueManager>.Instance.database.GetID(currentDialogue),
            ID
        ));

    }

}

[System.Serializable]
public class NPCDialogueData
{

    public int id;
    public int NPCID;

    public NPCDialogueData(int id, int nPCID)
    {

        this.id = id;
        this.NPCID = nPCID;

    }

}
