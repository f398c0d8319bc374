/*
 * Switches the NPC's dialogue to the first listed condition whose game flag is set. It checks once
 * at Start and again on every flag update while enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCDialogueFlagStates : MonoBehaviour
{

    [SerializeField]
    public List<NPCDialogueCondition> conditions;

    [System.Serializable]
    public class NPCDialogueCondition
    {
        public string flagName;
        public Dialogue dialogue;
    }

    private void OnEnable()
    {

        Singleton<GameFlags>.Instance.onUpdateFlags += CheckFlagsMet;

    }

    private void OnDisable()
    {

        Singleton<GameFlags>.Instance.onUpdateFlags -= CheckFlagsMet;

    }

    private void Start()
    {

        CheckFlagsMet(string.Empty);

    }

    private void CheckFlagsMet(string flag)
    {

        // List order sets priority: the loop stops at the first match, and if no flag matches, the
        // dialogue is left as it was.
        foreach (NPCDialogueCondition condition in conditions)
        {

            if (Singleton<GameFlags>.Instance.HasFlag(condition.flagName))
            {

                GetComponent<NPCDialogue>().ChangeDialogue(condition.dialogue);

                break;
                
            }
        }
    }
}
