/*
 * Keeps a list of Dialogue assets, and each asset's position in the list serves as its numeric ID.
 * Two context-menu actions fill the list from every Dialogue found at the Resources path
 * "dialogue". AddItems appends only assets that are not in the list yet. ResetItems clears the
 * list and reloads it, which can give existing assets new IDs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewDatabase", menuName = "Dialogue/Database")]
public class DialogueDatabase : ScriptableObject
{
    public List<Dialogue> Dialogues;



    [ContextMenu("AddNew")]
    public void AddItems()
    {
        Dialogue[] loadedDialogues = Resources.LoadAll<Dialogue>("dialogue");

        for (int i = 0; i < loadedDialogues.Length; i++)
        {
            if (!Dialogues.Contains(loadedDialogues[i]))
            {
                Dialogues.Add(loadedDialogues[i]);
            }
        }
    }



    [ContextMenu("ResetItems")]

    public void ResetItems()
    {
        Dialogues.Clear();
        Dialogue[] loadedItems = Resources.LoadAll<Dialogue>("dialogue");
        for (int i = 0; i < loadedItems.Length; i++)
        {
            Dialogues.Add(loadedItems[i]);
        }
    }

    /// <summary>
    /// Compares by reference and returns the first matching position, or -1 if the asset is not in
    /// the list.
    /// </summary>
    public int GetID(Dialogue dialogue)
    {
        for (int i = 0;i < Dialogues.Count; i++)
        {
            if (Dialogues[i] == dialogue)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Works like indexing with a bounds check: a negative ID or one past the end returns null
    /// instead of throwing.
    /// </summary>
    public Dialogue GetDialogue(int id)
    {
        for(int i = 0;i < Dialogues.Count; i++)
        {
            if(i == id)
            {
                return Dialogues[i];
            }
        }

        return null;
    }

    public void AddDialogue(Dialogue dialogue)
    {
        // Unlike AddItems, this does not check for duplicates, so an asset added twice keeps the
        // lower ID in GetID.
        Dialogues.Add(dialogue);
    }
}
