/*
 * Drives the inventory through the shared save world: adding and stacking items, equipping gear
 * and watching stats move, using items from the list UI in and out of battle with their events
 * logged, and the weapon damage formula against a bot target.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InventoryTests : GameTest
{
    [Fact]
    public void ItemsAreCountedEquippedAndUsedWithTheirEvents()
    {
        var w = new SaveWorld();
        var inv = Inventory.Instance;
        var events = GameEventsManager.Instance.inventoryEvents;
        var log = new List<string>();
        // Every inventory event appends a line to the log, so the last assertion checks both which
        // events fired and their order.
        events.onItemTaked += (item, count) => log.Add("take " + item.Id + "x" + count);
        events.onItemUse += item => log.Add("use " + item.Id);
        events.onBeginItemUseInBattle += () => log.Add("begin");
        events.onItemUseInBattle += () => log.Add("in battle");

        inv.AddItem(w.Staff, 1);
        inv.AddItem(w.Hat, 1);
        inv.AddItem(w.Potion, 2);
        inv.AddItem(w.Scroll, 1);
        Assert.Equal(2, inv.GetItemCount(w.Potion.Id));
        Assert.Same(w.Hat, inv.FindItemRuntime(w.Hat.Id).Data);

        Unit me = w.Me;
        UnitEquipment gear = me.UnitEquipment;
        WeaponRuntime baseWeapon = gear.UnitWeapon;
        // EquipWeapon hands back the weapon it replaced, here the starting one; EquipArmor on an
        // empty hat slot hands back a runtime whose Data is null.
        Assert.Same(baseWeapon, gear.EquipWeapon(inv.FindItemRuntime(w.Staff.Id), me));
        Assert.Null(gear.EquipArmor(w.Hat, inv.FindItemRuntime(w.Hat.Id), me).Data);
        // With staff and hat worn, max HP goes from 30 to 35 with current HP following, and
        // defence from 0 to 5; unequipping both restores 30, 30, 0.
        Assert.Equal((35, 35, 5), (me.CurrentHP, me.MaxHP, me.PhysicalDefence));
        Assert.Same(w.Hat, gear.UnequipArmor(w.Hat, me).Data);
        Assert.Same(baseWeapon, gear.UnequipWeapon(me));
        Assert.Equal((30, 30, 0), (me.CurrentHP, me.MaxHP, me.PhysicalDefence));

        // The potion goes to the ally picked on the target panels.
        w.Party.AddUnitToParty(w.Mate);
        EngineLoop.RunFrames(1);
        // Cell 2 is the potion, the third item added, and target 1 is the mate added above, so the
        // stack drops from 2 to 1.
        BattleWorld.Click(w.Cells, 2);
        w.Ui.OnUseButton();
        BattleWorld.Click(w.Targets, 1);
        Assert.Equal(1, inv.GetItemCount(w.Potion.Id));
        Unit mate = w.Party.AllUnits[1];
        Assert.Equal(13, mate.PhysicalDefence);
        // The hat, worn by the mate with no runtime, lifts only the mate's max HP, 40 to 45, and
        // taking it off returns 40.
        mate.UnitEquipment.EquipArmor(w.Hat, null, mate);
        Assert.Equal((45, 30), (mate.MaxHP, me.MaxHP));
        mate.UnitEquipment.UnequipArmor(w.Hat, mate);
        Assert.Equal((40, 30), (mate.MaxHP, me.MaxHP));

        // In battle the scroll, cell 3, is used up and teaches the spell; the log shows that use
        // wrapped in begin and in-battle events, which the earlier potion use lacked.
        BattleHandler.Instance.IsBattle = true;
        EngineLoop.RunFrames(1);
        BattleWorld.Click(w.Cells, 3);
        w.Ui.OnUseButton();
        Assert.False(inv.HasItem(w.Scroll.Id, 1));
        Assert.Equal(new[] { w.Spell }, me.UnitSpells.Spells);
        Assert.Equal(new[] { "take 1x1", "take 2x1", "take 3x2", "take 4x1", "use 3", "begin", "use 4", "in battle" }, log);
    }

    [Fact]
    public void TheSameItemStacksAndHasItemNeedsTheWholeCount()
    {
        var w = new SaveWorld();
        Inventory.Instance.AddItem(w.Potion, 2);
        Inventory.Instance.AddItem(w.Potion, 3);
        Assert.Single(Inventory.Instance.GetItemRuntimes());
        Assert.True(Inventory.Instance.HasItem(w.Potion.Id, 5));
        Assert.False(Inventory.Instance.HasItem(w.Potion.Id, 6));
    }

    // Damage 20: 5 ignores armor (25%), 15 + 2 per Discernment level 3 = 21 meets defence less
    // ArmorIgnore 4: physical (21 - 6) * 0.8 = 12, magic (21 - 2) * 0.5 = 9.
    [Theory]
    [InlineData(WeaponType.Physical, 17)]
    [InlineData(WeaponType.Magic, 14)]
    public void AttackDealsTheFormulaDamageThroughDefenceAndArmorIgnore(WeaponType type, int damage)
    {
        var w = new SaveWorld();
        WeaponSO staff = w.Staff;
        (staff.WeaponType, staff.Damage, staff.ArmorIgnore, staff.ArmorIgnoreProcent) = (type, 20, 4, 25);
        (staff.DamageStatMultiplayer, staff.CharacteristicMultiplyerType) = (2, WeaponCharacteristicMultiplyerType.Discernment);
        w.Me.unitUpgrade.Discrisment.Level = 3;
        var target = new BotUnit(w.Mate, null);
        target.BattleUnit = new GameObject("Foe").AddComponent<BattleUnit>();
        var text = EngineLoop.Asset(() => new GameObject("Text").AddComponent<TMPro.TextMeshProUGUI>().gameObject);
        EngineLoop.SetField(target.BattleUnit, "DamageTextPrefab", text);
        EngineLoop.SetField(target.BattleUnit, "animator", target.BattleUnit.gameObject.AddComponent<Animator>());

        // Both expected totals add the 5 piercing points to the figures above, 12 + 5 and 9 + 5,
        // and the foe's HP falls from 40 by that amount.
        Assert.Equal(damage, new WeaponRuntime(staff).Attack(w.Me, target));
        Assert.Equal(40 - damage, target.CurrentHP);
    }
}
