/*
 * Base for action assets usable as bot attack options. The interface's name, sprite, cost and type
 * are mapped to the asset's own fields. Attack forwards to UseAction, which subclasses implement.
 */
using UnityEngine;
using UnityEngine.Localization;

public abstract class UnitAction : ScriptableObject, IBotUnitAction
{
	public LocalizedString ActionName;
	public LocalizedString ActionDescription;
	public int ActionPointCost; 
	public WeaponType PointsCostType;
	public Sprite attackSprite;
	public Sprite AttackSprite => attackSprite;

	public int AttackCost => ActionPointCost;

	public WeaponType AttackType => PointsCostType;

	public string AttackName => ActionName.GetLocalizedString();

	public string AttackDescription
	{
		get
		{
			// An unset description returns an empty string rather than attempting a lookup.
			if (!ActionDescription.IsEmpty)
			{
				return ActionDescription.GetLocalizedString();
			}
			return string.Empty;
		}
	}

	public virtual void Attack(Unit unitDoingAttack, BattleUnit battleUnitDoingAttack)
	{
		UseAction(unitDoingAttack);
	}

	public abstract void UseAction(Unit unitDoingAction);
}
