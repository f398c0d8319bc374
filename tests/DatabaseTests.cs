/*
 * Tests the editor menu actions of the unit and dialogue databases, along with lookups by id or by
 * position. AddNew adds assets found under each database's Resources folder, RefreshIDs rewrites
 * unit ids, and ResetItems rebuilds the list. The Unit helper registers a UnitData with a given id
 * at a Resources path.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DatabaseTests : GameTest
{
    private static UnitData Unit(string path, int id)
    {
        UnitData unit = Asset<UnitData>();
        unit.UnitID = id;
        Resources.Register(path, unit);
        return unit;
    }

    [Fact]
    public void UnitsLoadFromTheirFolderWithIdsRefreshedWithoutRepeats()
    {
        UnitData goblin = Unit("units/Goblin", 0), hero = Unit("units/Hero", 1), orc = Unit("units/Orc", 0);
        // Registered outside the units folder, so it is never picked up.
        Unit("items/Stray", 0);
        UnitsDatabase db = Asset<UnitsDatabase>();
        db.Units = new List<UnitData> { hero };

        // Hero's 1 leaves 0 free: new units take ids no unit holds; a repeated id is refreshed away.
        MapWorld.Menu(db, "AddNew");
        // Hero keeps its place and id 1, then goblin and orc follow with 2 and 3.
        Assert.Equal(new[] { 1, 2, 3 }, db.Units.Select(u => u.UnitID));
        // Orc now repeats hero's id 1; the refresh gives it 3 again without changing the order.
        orc.UnitID = 1;
        MapWorld.Menu(db, "RefreshIDs");
        Assert.Equal(new[] { hero, goblin, orc }, db.Units);
        Assert.Equal(new[] { 1, 2, 3 }, db.Units.Select(u => u.UnitID));
        Assert.Same(goblin, db.GetData(2));
        // No unit holds id 7, so the lookup returns null.
        Assert.Null(db.GetData(7));

        MapWorld.Menu(db, "ResetItems");
        // Rebuilt from the folder in the order goblin, hero, orc; the ids are kept, so id 1 still
        // finds hero.
        Assert.Equal(new[] { goblin, hero, orc }, db.Units);
        Assert.Same(hero, db.GetData(1));
    }

    [Fact]
    public void DialoguesLoadFromTheirFolderAndAreFoundByPosition()
    {
        Dialogue a = Asset<Dialogue>(), b = Asset<Dialogue>(), stray = Asset<Dialogue>();
        Resources.Register("dialogue/A", a);
        Resources.Register("dialogue/B", b);
        Resources.Register("quests/C", stray);
        DialogueDatabase db = Asset<DialogueDatabase>();
        db.Dialogues = new List<Dialogue> { b };

        MapWorld.Menu(db, "AddNew");
        Assert.Equal(new[] { b, a }, db.Dialogues);
        // A dialogue's id is its list index; a dialogue not in the list gets -1, and an index past
        // the end gives null.
        Assert.Equal(1, db.GetID(a));
        Assert.Equal(-1, db.GetID(stray));
        Assert.Same(b, db.GetDialogue(0));
        Assert.Null(db.GetDialogue(2));

        MapWorld.Menu(db, "ResetItems");
        Assert.Equal(new[] { a, b }, db.Dialogues);
    }
}
