/*
 * Defines a spell asset that attacks with a temporary weapon and plays its own effects. CastSpell
 * only pays the mana cost and refreshes the action-point display. The attack path goes through
 * CastAttackSpell, which asks BattleHandler to run DoCastAttackSpell with the magic cost.
 * DoCastAttackSpell equips the spell's weapon on the caster for the next attack and undoes this on
 * the caster's first OnAttack event. It also plays the shine animation and sound, and raises
 * attack start, spell use and attack end battle events.
 */
using System;
using Unity.VisualScripting;
using UnityEngine;
[CreateAssetMenu(fileName = "NewSpell", menuName = "Unit/Spell/AttackSpell")]
public class AttackSpellSO : SpellSO
{
    public WeaponSO spellWeapon;
    public AudioClip CastClip;
    /// <summary>
    /// When the base description is empty, the text starts with the newline, followed by the
    /// weapon's description.
    /// </summary>
    public override string SpellDescriptionString => base.SpellDescriptionString + "\n" + spellWeapon.GetDescription();
    public override void CastSpell(Unit unitDoCast)
    {
        // A failed spend returns before the display refresh, so the UI is only notified after
        // points were actually taken.
        if(!unitDoCast.SpendUnitPoints(ManaCost, WeaponType.Magic))
        {
            return;
        }
        Singleton<BattleHandler>.Instance.ui.onChangeActionPoints.Invoke(unitDoCast);
    }
    public virtual void CastAttackSpell(Unit caster, Unit target)
    {
        // Cost and casting are handed to DoPlayerAction together, and the cast itself only happens
        // through the callback.
        Singleton<BattleHandler>.Instance.DoPlayerAction(ManaCost, WeaponType.Magic, () => { DoCastAttackSpell(caster, target); });
    }
    public void DoCastAttackSpell(Unit caster, Unit target)
    {
        // A fresh runtime is built per cast, so each cast equips and later unequips its own weapon
        // instance.
        WeaponRuntime spellWeaponRuntime = new WeaponRuntime(spellWeapon);
        spellWeaponRuntime.Equip(caster);
        // The handler is declared as null first so the lambda can refer to itself and unsubscribe.
        Action<Unit, Unit> onAttackHandler = null;
        // Unit.AttackCoroutine raises OnAttack after every hit, so this runs on the first hit,
        // removes the spell weapon, and then detaches itself.
        onAttackHandler = (Unit a, Unit b) =>
        {
            spellWeaponRuntime.Unequip(caster);
            caster.OnAttack -= onAttackHandler;
        };
        caster.OnAttack += onAttackHandler;

        caster.BattleUnit.PlayShineAnim();
        if (CastClip != null)
        { Singleton<SoundsManager>.Instance.PlaySoundClip(CastClip); }
        // The completion callback raises spell use before attack end, and PlayerAttackStart is
        // raised after ExecuteAttack has been called.
        Singleton<BattleHandler>.Instance.ExecuteAttack(caster, target, spellWeaponRuntime, () => { }, () => 
        {
            Singleton<GameEventsManager>.Instance.battleEvents.PlayerAttackSpellUse();
            Singleton<GameEventsManager>.Instance.battleEvents.PlayerAttackEnd();
        });
        Singleton<GameEventsManager>.Instance.battleEvents.PlayerAttackStart();
    }
}
