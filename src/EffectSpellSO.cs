/*
 * Defines a spell asset that applies a list of unit effects to the caster. The description is
 * built from each effect's localized text. Casting takes the magic cost from the player party's
 * PlayerUnit. If that succeeds, every effect instance is added to unitDoCast, followed by a sound,
 * a shine animation and a display update for the paying unit.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "NewSpell", menuName = "Unit/Spell/EffectSpell")]
public class EffectSpellSO : SpellSO
{
    public BaseUnitEffectSO[] effects;
    public AudioClip UseSpellAudioClip;
    /// <summary>
    /// Replaces the base description entirely; with no effects the result is an empty string.
    /// </summary>
    public override string SpellDescriptionString
    {
        get
        {
            string description = "";
            foreach (BaseUnitEffectSO effect in effects)
            {
                // Effect instances are created with null arguments only to read their text, and
                // each line ends with a newline.
                description += effect.GetEffect(null, null).GetLocalizedDescription() + "\n";
            }
            return description;
        }
    }
    public override void CastSpell(Unit unitDoCast)
    {
        // Nothing happens, with no effect or sound, when the player unit cannot pay.
        if (Singleton<Player>.Instance.AllyParty.PlayerUnit.SpendUnitPoints(ManaCost, WeaponType.Magic))
        {
            for (int i = 0; i < effects.Length; i++)
            {
                // A new instance is requested per effect and cast, so repeated casts do not share
                // effect objects.
                unitDoCast.AddEffect(effects[i].GetEffect(null, unitDoCast));
            }
            Singleton<SoundsManager>.Instance.PlaySoundClip(UseSpellAudioClip);
            unitDoCast.BattleUnit.PlayShineAnim();
            Singleton<BattleHandler>.Instance.ui.onChangeActionPoints.Invoke(Singleton<Player>.Instance.AllyParty.PlayerUnit);
        }
    }
}
