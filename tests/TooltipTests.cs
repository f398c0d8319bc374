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

        cells[0].OnPointerEnter(null);
        Assert.Equal(("Poison", "Loses 3 HP for 2 turns"), (texts[0].text, texts[1].text));
        Assert.Same(effects[0].effect.EffectSprite, tip.GetComponentInChildren<Image>().sprite);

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
        string[] names = { "Venom", "Aegis" }, texts = { "Loses 3 HP for 2 turns\n", "+3 defence\n" };
        EffectSpellSO[] spells = new EffectSpellSO[2];
        for (int i = 0; i < 2; i++)
        {
            spells[i] = Asset<EffectSpellSO>();
            (spells[i].SpellNameString, spells[i].effects, spells[i].sprite) = (new LocalizedString("Spells", names[i]), new[] { effects[i] }, effects[i].effect.EffectSprite);
            w.Hero.UnitSpells.AddSpell(spells[i]);
        }
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Fight();
        w.Spells.ShowSpells();
        for (int i = 0; i < 2; i++)
        {
            w.SpellGrid.GetChild(i).GetComponent<Selectable>().Select();
            Assert.True(w.TooltipObject.activeSelf);
            Assert.Same(spells[i].SpellNameString, w.TooltipName.StringReference);
            Assert.Equal(texts[i], w.TooltipText.text);
            Assert.Same(spells[i].sprite, Object.FindObjectOfType<BattleTooltipUI>().ObjectImage.sprite);
        }
        EventSystem.current.SetSelectedGameObject(null);
        Assert.False(w.TooltipObject.activeSelf);
    }
}
