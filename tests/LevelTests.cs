/*
 * Builds a battle world plus a unit stats menu whose private fields are set before Awake, then
 * checks that experience raises the hero's level, that the upgrade button shows only while a point
 * is left to spend, and that equipment slots show the weapon or a not-equipped marker.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    private readonly BattleWorld w;
    private UnitMenuUI menu;
    private Button hpButton;

    // The stats menu: equipment slots and a grid with upgrade buttons for max health and reaction.
    public LevelTests()
    {
        w = BattleWorld.Build();
        EngineLoop.Deferred(() =>
        {
            menu = new GameObject("UnitMenu").AddComponent<UnitMenuUI>();
            foreach (string slot in new[] { "UnitWeapon", "UnitHat", "UnitClothes", "UnitBoots", "UnitAccesory" })
                Set(menu, slot, new UnitEquipedCellUI { ItemImage = new GameObject(slot).AddComponent<Image>(), LocalizedString = new GameObject(slot).AddComponent<LocalizeStringEvent>() });
            BattleWorld.Fill(menu);
            foreach (StatToChange stat in new[] { StatToChange.MaxHealth, StatToChange.Reaction })
            {
                GameObject b = new GameObject(stat.ToString(), typeof(Button));
                // Upgrade buttons go under the menu's private stats grid; hpButton keeps the first
                // one made, the max health button.
                b.transform.SetParent(((GameObject)Field("StatsGridObject")).transform);
                b.AddComponent<UnitUpgradeButton>().statToUpgrade = stat;
                hpButton ??= b.GetComponent<Button>();
            }
        });
        // One frame runs the deferred build so the menu exists before the max health upgrade is
        // set to add 5 per point.
        EngineLoop.Frame();
        Set(w.Hero.unitUpgrade.MaxHP, "valueToAdd", 5);
    }

    private object Field(string name) => typeof(UnitMenuUI).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu);

    /// <summary>
    /// Reads the value passed as argument "0" to one of the menu's localized strings, which is what
    /// the stats list shows.
    /// </summary>
    private object Shown(string name) => ((LocalizeStringEvent)Field(name)).StringReference["0"].GetSourceValue();

    private string Hp => ((TextMeshProUGUI)Field("UnitHpText")).text;

    [Fact]
    public void ALevelGivesAPointThatAnUpgradeClickSpends()
    {
        // 40 experience stays below the 50 needed for level 1, so there is no point and the button
        // stays hidden.
        w.Hero.AddExp(40);
        menu.UpdatePlayerInfo();
        Assert.Equal(0, w.Hero.UnitLevel);
        Assert.False(hpButton.gameObject.activeSelf);

        // 50 reaches level 1 and keeps the rest; level 2 needs 50 * 1.2 + 25.
        w.Hero.AddExp(20);
        menu.UpdatePlayerInfo();
        string[] stats = { "LVLStringEvent", "ExpStringEvent", "ExpToNextLVLStringEvent", "StaminaStringEvent", "ReactionStringEvent", "AuraStringEvent", "DiscernmentStringEvent", "UpgradePointsStringEvent" };
        Assert.Equal(new object[] { 1, 10, 85, 10, 2, 10, 2, 1 }, stats.Select(Shown));
        Assert.Equal("30/30", Hp);
        Assert.True(hpButton.gameObject.activeSelf);

        // The click spends the only point: max HP rises by the 5 set above while current HP stays
        // 30, and the button hides again.
        hpButton.onClick.Invoke();
        Assert.Equal((0, 35), (w.Hero.unitUpgrade.UpgradePoints, w.Hero.MaxHP));
        Assert.Equal("30/35", Hp);
        Assert.False(hpButton.gameObject.activeSelf);

        // 300 more at 10/85 reaches level 2 (225/122) and level 3 (103/161).
        w.Hero.AddExp(300);
        Assert.Equal((3, 103, 161, 2), (w.Hero.UnitLevel, w.Hero.UnitExp, w.Hero.UnitRequiredExp, w.Hero.unitUpgrade.UpgradePoints));
    }

    [Fact]
    public void TheMenuShowsTheWeaponAndMarksEmptySlots()
    {
        // The weapon slot reuses the sword's own name string; the empty hat slot shows the
        // not-equipped key and an image made fully transparent.
        menu.UpdatePlayerInfo();
        UnitEquipedCellUI weapon = (UnitEquipedCellUI)Field("UnitWeapon"), hat = (UnitEquipedCellUI)Field("UnitHat");
        Assert.Same(w.Sword.NameLocalizedString, weapon.LocalizedString.StringReference);
        Assert.Equal("statsItemNotEquipedKey", hat.LocalizedString.StringReference.TableEntryReference.Key);
        Assert.Equal(0f, hat.ItemImage.color.a);
    }
}
