/*
 * Checks the save round trip with SaveWorld. Game state is changed through the game's own calls,
 * SaveManager.Save writes it, and a SaveWorld rebuilt after EngineLoop.Reset must read every piece
 * back. The other tests cover state kept per scene while moving between scenes, and deleting the
 * save or clearing player data.
 */
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void ASavedGameComesBackWhenAFreshGameLoadsIt()
    {
        var w = new SaveWorld();
        var inv = Inventory.Instance;
        inv.AddItem(w.Staff, 1);
        inv.AddItem(w.Hat, 1);
        inv.AddItem(w.Potion, 3);
        Unit me = w.Me;
        // The runtime items the inventory holds are equipped, so the restored hat can be checked
        // as that same runtime item.
        me.UnitEquipment.EquipWeapon(inv.FindItemRuntime(w.Staff.Id), me);
        me.UnitEquipment.EquipArmor(w.Hat, inv.FindItemRuntime(w.Hat.Id), me);
        me.UnitSpells.AddSpell(w.Spell);
        me.AddExp(60);
        // Two copies of the mate join and the second is activated; after reload the party is
        // expected to have two active units.
        w.Party.AddUnitToParty(w.Mate);
        w.Party.AddUnitToParty(w.Mate);
        w.Party.ActivateAllyUnit(w.Party.AllUnits[2]);
        w.Party.AllUnits[1].UnitSpells.AddSpell(w.Spell);
        // Quest q ends finished, while m stays running so the state of its multi-part talk step is
        // saved.
        GameEventsManager.Instance.questEvents.StartQuest("q");
        GameEventsManager.Instance.questEvents.FinishQuest("q");
        GameEventsManager.Instance.questEvents.StartQuest("m");
        w.Tutorial.TutorialEnd();
        MapLoader.Instance.GetDataFromMap(w.MapA).FogOfWar.Reveal(1, 1);
        GameFlags.Instance.SetFlag("door");
        w.Player.transform.position = new Vector3(3, 2, 0);
        var marker = SaveWorld.Find<MapMarker>();
        MarkerController.Instance.TrackMark(marker);
        marker.DiactivateMarker();
        SaveWorld.Find<BoolState>().Activate();
        SaveWorld.Find<NPCDialogue>().ChangeDialogue(w.Talks[1]);
        SaveWorld.Find<InteractibleObject>().EventEnabled = false;
        SaveWorld.Find<DarkCrystal>().ChangeState();
        // Runs a second so the errand's talk steps exist before one of them is found and finished.
        EngineLoop.RunSeconds(1);
        System.Array.Find(Object.FindObjectsOfType<TalkQuestStep>(), t => t.talkID == "a").Talk();
        SaveWorld.Find<TilemapTileChanger>().OnActivate();
        EngineLoop.RunSeconds(1);
        SaveManager.Instance.Save();

        // Reset clears the engine, and the new SaveWorld is a fresh game that loads the save
        // written above.
        EngineLoop.Reset();
        w = new SaveWorld();
        me = w.Me;
        inv = Inventory.Instance;
        Assert.Equal(3, inv.GetItemCount(w.Potion.Id));
        Assert.Same(w.Staff, me.UnitEquipment.UnitWeapon.Data);
        Assert.Same(inv.FindItemRuntime(w.Hat.Id), me.UnitEquipment.UnitHat.SourceItem);
        // 35 HP is Hero's maxHP of 30 plus the hat's HP of 5.
        Assert.Equal((35, 35, 5, 1, 85), (me.CurrentHP, me.MaxHP, me.PhysicalDefence, me.UnitLevel, me.UnitRequiredExp));
        Assert.Equal(new[] { w.Spell }, me.UnitSpells.Spells);
        Unit mate = w.Party.AllUnits[1];
        Assert.Equal(1, mate.UnitID);
        Assert.Equal(new[] { w.Spell }, mate.UnitSpells.Spells);
        Assert.Equal(2, w.Party.Units.Count);
        Assert.Equal(QuestState.FINISHED, QuestManager.Instance.GetQuestMap()["q"].state);
        EngineLoop.RunFrames(1);
        // A frame runs first so the step objects are created; only part b remains, since part a
        // was finished before saving.
        Assert.Equal("b", Assert.Single(Object.FindObjectsOfType<TalkQuestStep>()).talkID);
        Assert.False(w.Tutorial.GetActiveStatus());
        SaveMapData map = MapLoader.Instance.GetDataFromMap(w.MapA);
        Assert.True(map.FogOfWar.IsRevealed(1, 1));
        // 42 is the marker's localized name entry, set in SaveWorld.
        Assert.Equal(42, map.Markers[0].MarkerNameId);
        Assert.True(GameFlags.Instance.HasFlag("door"));
        Assert.Equal(new Vector3(3, 2, 0), w.Player.transform.position);
        marker = SaveWorld.Find<MapMarker>();
        Assert.True(marker.Tracked && !marker.Actived);
        Assert.True(SaveWorld.Find<BoolState>().Bool);
        Assert.Same(w.Talks[1], SaveWorld.Get(SaveWorld.Find<NPCDialogue>(), "currentDialogue"));
        Assert.False(SaveWorld.Find<InteractibleObject>().EventEnabled);
        Assert.Same(w.On, SaveWorld.Find<DarkCrystal>().GetComponent<SpriteRenderer>().sprite);
        Assert.True(w.To.HasTile(Vector3Int.zero));
    }

    [Fact]
    public void ASceneNeverSavedKeepsItsDefaultsWhileOtherScenesAreCarried()
    {
        var w = new SaveWorld();
        SaveWorld.Find<BoolState>().Activate();
        SaveManager.Instance.Save();
        Object.Destroy(QuestManager.Instance); // these scenes have no quest manager

        // Both scenes hold a BoolState with id 1, yet scene 1 starts from its default, so saved
        // states are kept per scene.
        w.Enter(1);
        Assert.False(SaveWorld.Find<BoolState>().Bool);
        SaveManager.Instance.Save();

        w.Enter(0);
        Assert.True(SaveWorld.Find<BoolState>().Bool);

        // Leaving a game scene saves it: what changed there comes along and is kept for a later visit.
        Inventory.Instance.AddItem(w.Potion, 2);
        SaveWorld.Find<BoolState>().Deactivate();
        // Loading through the game's SceneManagment, not the host SceneManager, is the path that
        // saves on leaving, and one second lets the load finish.
        SceneManagment.Instance.LoadScene(1);
        EngineLoop.RunSeconds(1);
        w.Enter(0);
        Assert.Equal((2, false), (Inventory.Instance.GetItemCount(w.Potion.Id), SaveWorld.Find<BoolState>().Bool));
    }

    [Fact]
    public void DeleteDataRemovesTheSaveAndClearAllPlayerDataResetsTheGame()
    {
        var w = new SaveWorld();
        // A fresh world with no save has no game data until Save is called.
        Assert.Null(SaveManager.Instance.GetGameData());
        Inventory.Instance.AddItem(w.Potion, 2);
        w.Me.AddExp(60);
        w.Me.UnitEquipment.EquipArmor(w.Hat, null, w.Me);
        SaveManager.Instance.Save();
        Assert.NotNull(SaveManager.Instance.GetGameData());

        SaveSystem.DeleteData();
        Assert.False(SaveSystem.HasSave());
        Assert.Null(SaveManager.Instance.GetGameData());

        SaveWorld.Find<ClearAllPlayerData>().ClearData();
        Assert.Empty(Inventory.Instance.GetItemRuntimes());
        // Clearing is expected to drop the hat along with the experience, so HP falls back to
        // Hero's 30 and defence to 0.
        Assert.Equal((0, 30, 30, 0), (w.Me.UnitLevel, w.Me.CurrentHP, w.Me.MaxHP, w.Me.PhysicalDefence));
        Assert.False(MapLoader.Instance.GetDataFromMap(w.MapA).IsVisited);

        // A damaged save throws rather than starting a fresh game.
        System.IO.File.WriteAllText(Application.persistentDataPath + "/GameData.json", "{");
        Assert.ThrowsAny<System.Exception>(SaveSystem.Load);
    }
}
