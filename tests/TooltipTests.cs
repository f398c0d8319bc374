/*
 * Checks two tooltip paths: the PlayerInfoHUD's effect cells, driven by pointer enter and exit,
 * and the battle spell grid, driven by UI selection. The constructor builds a battle world, an
 * Effects string table and two effects whose descriptions use {stat1} and {duration}. Each effect
 * gets its own sprite, so the tests can check which image a tooltip shows.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Xunit;

public class TooltipTests : GameTest
{
    private readonly BattleWorld w;
    private readonly UnitEffectSO[] effects;

    // Poison and guard, each with its own sprite and table text.
    public TooltipTests()
    {
        w = BattleWorld.Build();
        LocalizationSettings.AddStringTable("Effects", new Dictionary<string, string>
        {
            { "Poison", "Poison" }, { "PoisonInfo", "Loses {stat1} HP for {duration} turns" }, { "Guard", "Guard" }, { "GuardInfo", "+{stat1} defence" }
        });
        // Poison's -3 Health over a duration of 2 renders as "Loses 3 HP for 2 turns", so {stat1}
        // shows the amount without its sign.
        effects = new[]
        {
            UnitWorld.Fx("Poison", "Duratation:2,stat:[{stat:'Health',amountToChangeStat:-3}]"),
            UnitWorld.Fx("Guard", "Duratation:2,stat:[{stat:'PhysicalDefence',amountToChangeStat:3}]")
        };
        foreach (UnitEffectSO e in effects)
            e.effect.EffectSprite = Sprite.Create(null, default, default);
    }

    private void Fight() => w.StartBattle(w.Party(false, new UnitData[] { w.Slime() }));

    [Fact]
    public void EffectCellsShowTheTooltipAndOnlyTheOpenerHidesIt()
    {
        Fight();
        foreach (UnitEffectSO e in effects)
            w.Hero.Put(e);
        EffectCellUI[] cells = Object.FindObjectOfType<PlayerInfoHUD>().GetComponentsInChildren<EffectCellUI>();
        TooltipUI tip = Object.FindObjectOfType<TooltipUI>();
        TextMeshProUGUI[] texts = tip.GetComponentsInChildren<TextMeshProUGUI>();
        GameObject panel = tip.transform.GetChild(0).gameObject;

        // A null event argument is enough here, because the cells do not read the pointer data.
        cells[0].OnPointerEnter(null);
        Assert.Equal(("Poison", "Loses 3 HP for 2 turns"), (texts[0].text, texts[1].text));
        Assert.Same(effects[0].effect.EffectSprite, tip.GetComponentInChildren<Image>().sprite);

        // The tooltip follows the last cell entered. Leaving a cell that no longer owns the
        // tooltip keeps the panel open, and only leaving cell 1 hides it.
        cells[1].OnPointerEnter(null);
        cells[0].OnPointerExit(null);
        Assert.True(panel.activeSelf);
        Assert.Equal("Guard", texts[0].text);
        cells[1].OnPointerExit(null);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void SelectingASpellCellShowsItsTooltipAndDeselectingHidesIt()
    {
        EffectSpellSO venom = Asset<EffectSpellSO>();
        (venom.SpellNameString, venom.effects, venom.sprite) = (new LocalizedString("Spells", "Venom"), new[] { effects[0] }, effects[0].effect.EffectSprite);
        w.Hero.UnitSpells.AddSpell(venom);
        // Selectable.Select and SetSelectedGameObject both go through EventSystem.current, so one
        // must exist before the grid is used.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Fight();
        w.Spells.ShowSpells();
        w.SpellGrid.GetChild(0).GetComponent<Selectable>().Select();
        // The spell tooltip lists one description line per effect, each ending in a newline.
        Assert.Equal("Loses 3 HP for 2 turns\n", w.TooltipText.text);
        Assert.Same(venom.sprite, Object.FindObjectOfType<BattleTooltipUI>().ObjectImage.sprite);

        EventSystem.current.SetSelectedGameObject(null);
        // Clearing the selection deselects the cell, and that alone hides the battle tooltip.
        Assert.False(w.TooltipObject.activeSelf);
    }
}
