/*
 * Keeps an ordered list of spell assets and two lookup tables between each spell and its array
 * index. After Unity deserializes the asset, both tables are rebuilt from the array. Only the
 * array itself is stored.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewDatabase", menuName = "Inventory/SpellDatabase")]
public class SpellDatabase : ScriptableObject, ISerializationCallbackReceiver 
{
    public SpellSO[] spells;
    public Dictionary<SpellSO, int> GetId = new Dictionary<SpellSO, int>();
    public Dictionary<int, SpellSO> GetSpell = new Dictionary<int, SpellSO>();

    /// <summary>
    /// Each spell's id is its position in the array. A spell listed twice makes Dictionary.Add
    /// throw on the repeated key, and a null entry throws as a key in GetId.
    /// </summary>
    public void OnAfterDeserialize()
    {
        GetId = new Dictionary<SpellSO, int>();
        GetSpell = new Dictionary<int, SpellSO>();
        for (int i = 0; i < spells.Length; i++)
        {
            GetId.Add(spells[i], i);
            GetSpell.Add(i, spells[i]);
        }
    }

    /// <summary>
    /// Left empty because the dictionaries are rebuilt from the array on load instead of being
    /// serialized.
    /// </summary>
    public void OnBeforeSerialize()
    {
    }
}
