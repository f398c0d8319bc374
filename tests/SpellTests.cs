/*
 * Checks the battle spell menu. The constructor gives the hero an attack spell and an effect
 * spell, starts a fight against one slime and opens the spell grid. Each test then drives the grid
 * cells, the tooltip and the target panels through BattleWorld. Selecting a cell fills the
 * tooltip. Clicking the attack spell opens the enemy panels, while clicking the effect spell
 * refills the grid with ally targets. The tests then check HP, mana, unit points and stats.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Xunit;

public class SpellTests : GameTest
{
    private readonly BattleWorld w;
    private readonly AttackSpellSO fire;
    private readonly EffectSpellSO shield;

    // The hero (aura 10 in two slots of 5) knows fire and shield (5 mana each); the spell grid is open.
    public SpellTests()
    {
        (w, fire, shield) = (BattleWorld.Build(), Asset<AttackSpellSO>(), Asset<EffectSpellSO>());
        // The tooltip text is built from these tables: the fire description resolves "Burns", and
        // the weapon line fills {damage} from the spell weapon. Together they give "Burns
        // foes\nDamage 7".
        LocalizationSettings.AddStringTable("Spells", new Dictionary<string, string> { { "Burns", "Burns foes" } });
        LocalizationSettings.AddStringTable("Items", new Dictionary<string, string> { { "WeaponDescriptionKey", "Damage {damage}" } });
        (fire.SpellNameString, fire.SpellDescription, fire.ManaCost) = (new LocalizedString("Spells", "Fire"), new LocalizedString("Spells", "Burns"), 5);
        // Fire deals its damage through this Magic weapon of 7, so both the tooltip line and the
        // HP check below depend on this value.
        fire.spellWeapon = w.Weapon("Flame", 7, 0, WeaponType.Magic);
        (shield.SpellNameString, shield.ManaCost) = (new LocalizedString("Spells", "Shield"), 5);
        shield.effects = new BaseUnitEffectSO[] { BattleWorld.Effect("Shield", 2, StatToChange.PhysicalDefence, 3) };
        w.Hero.UnitSpells.AddSpell(fire);
        w.Hero.UnitSpells.AddSpell(shield);
        w.StartBattle(w.Party(false, new UnitData[] { w.Slime() }));
        w.Spells.ShowSpells();
    }

    [Fact]
    public void CellsListTheSpellsAndShowTheirTooltip()
    {
        Assert.Equal(2, w.SpellGrid.childCount);
        Assert.Same(shield.SpellNameString, w.SpellGrid.GetChild(1).GetComponent<BattleUICell>().LocalString.StringReference);

        w.SpellGrid.GetChild(0).GetComponent<Selectable>().Select();
        Assert.True(w.TooltipObject.activeSelf);
        Assert.Same(fire.SpellNameString, w.TooltipName.StringReference);
        Assert.Equal("Burns foes\nDamage 7", w.TooltipText.text);

        // The tooltip is rebuilt on each select, so swapping the effects here changes what the
        // next selection shows. The expected text is one Info key per effect, each followed by a
        // newline.
        shield.effects = new[] { shield.effects[0], UnitWorld.Fx<RemoveEffectEffectSO>("Dispel", "OneTimeUse:true") };
        w.SpellGrid.GetChild(1).GetComponent<Selectable>().Select();
        Assert.Equal("ShieldInfo\nDispelInfo\n", w.TooltipText.text);
    }

    [Fact]
    public void AttackSpellAsksForAnEnemySpendsManaAndHitsWithItsWeapon()
    {
        BattleWorld.Click(w.SpellGrid, 0);
        Assert.Equal(1, w.EnemyPanels.childCount);
        BattleWorld.Click(w.EnemyPanels, 0);
        // The hit lands after some frames, so the loop runs until the slime's HP drops below 20.
        // It then holds at 13, which is seven below 20.
        Assert.True(EngineLoop.RunUntil(() => w.Enemy(0).CurrentHP < 20));

        // Magic 7 against no magic defence; the sword's physical points stay.
        Assert.Equal(13, w.Enemy(0).CurrentHP);
        Assert.Equal(5, w.Hero.Aura);
        // Only aura pays the 5 mana: 10 goes down to 5, and both unit point slots stay at 5.
        Assert.Equal(new[] { 5, 5 }, w.Hero.AvaiableUnitPoints);
    }

    [Fact]
    public void EffectSpellAsksForAnAllyAndAddsItsEffects()
    {
        BattleWorld.Click(w.SpellGrid, 1);
        // After the effect spell is picked, the grid is refilled a frame later with one cell per
        // ally target. With the hero alone, that leaves one cell, so index 0 is the hero.
        EngineLoop.Frame();
        Assert.Equal(1, w.SpellGrid.childCount);
        BattleWorld.Click(w.SpellGrid, 0);

        Assert.Equal("Shield", Assert.Single(w.Hero.UnitActivedEffects).EffectName);
        // The effect's +3 PhysicalDefence applies as soon as it is added, with no turn passing,
        // and the 5 mana cost takes aura from 10 to 5.
        Assert.Equal(3, w.Hero.PhysicalDefence);
        Assert.Equal(5, w.Hero.Aura);
    }
}
