using UnityEngine;

/// <summary>
/// Using it teaches its spell to the player unit.
/// </summary>
[CreateAssetMenu(fileName = "NewSpellItem", menuName = "Inventory/SpellActivateItem")]
public class SpellActivateItemData : ItemData
{
    public SpellSO spell;

    public override bool IsUsable => true;

    public override void Use(Unit target)
    {
        // The spell always goes to the player unit, whoever the target is.
        Singleton<Player>.Instance.AllyParty.PlayerUnit.UnitSpells.AddSpell(spell);
        Singleton<GameEventsManager>.Instance.playerEvents.PlayerSpellActivate();
    }
}
