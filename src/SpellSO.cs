/*
 * Abstract base for spell assets. It holds the name, icon, localized texts and mana cost shared by
 * all spells. Subclasses decide what CastSpell does and may extend the description.
 */
using System;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.Localization;

[Serializable]
public abstract class SpellSO : ScriptableObject
{
    public SpellDatabase SpellDatabase;
    public string SpellName;
    public LocalizedString SpellNameString;
    public LocalizedString SpellDescription;
    public Sprite sprite;
    public int ManaCost;
    public abstract void CastSpell(Unit unitDoCast);
    public virtual string SpellDescriptionString
    {
        // An empty localized reference yields an empty string instead of doing a table lookup.
        get => SpellDescription.IsEmpty ? string.Empty : SpellDescription.GetLocalizedString();
    }
}
