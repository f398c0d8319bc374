/*
 * Checks the tutorial flow. BuildWorld adds flags, the tutorial manager, an inventory, a player
 * controller and a HUD with a hidden menu. Tut builds each tutorial as a chain of inactive steps,
 * each holding inactive sub-steps that are also kept in subs so Sub<T> can find them. Tests then
 * raise game events, add items and press input, and read the active step index, PlayerInTutorial,
 * the player state and flags. From these they follow which tutorial runs, in what order and
 * whether it runs only once.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
    /// <summary>
    /// Every sub-step Tut builds, in creation order. Sub&lt;T&gt; returns the first of a type, so
    /// each test uses each sub-step type once.
    /// </summary>
    private readonly List<TutorialSubStep> subs = new List<TutorialSubStep>();
    private GameObject menu;
    private ExporationUI ui;
    private PlayerController player;

    private static GameEventsManager Events => GameEventsManager.Instance;
    private static bool InTutorial => TutorialManager.Instance.PlayerInTutorial;
    /// <summary>
    /// Gives the index of the first active step, or -1 when none is active, meaning the tutorial
    /// has not started or has ended.
    /// </summary>
    private static int Step(Tutorial t) => Array.FindIndex(t.Steps, s => s.gameObject.activeSelf);
    private T Sub<T>() where T : TutorialSubStep => (T)subs.Find(s => s is T);

    private void BuildWorld()
    {
        BuildCore();
        EngineLoop.Deferred(() =>
        {
            Add<GameFlags>("Flags");
            Add<TutorialManager>("Tutorials");
            Add<Inventory>("Inventory");
            player = Add<PlayerController>("Player");
            ui = Add<ExporationUI>("HUD");
            menu = new GameObject("Menu");
            menu.SetActive(false);
            // The menu starts inactive, so the tests can read menu.activeSelf to tell whether
            // OpenMenu was blocked during a tutorial.
            Set(ui, "menu", menu);
        });
    }

    // Each step is one Type (a step with that sub-step) or a Type[] (a step with these sub-steps).
    private T Tut<T>(params object[] steps) where T : Tutorial
    {
        T tutorial = null;
        EngineLoop.Deferred(() =>
        {
            tutorial = Add<T>(typeof(T).Name);
            tutorial.Steps = new TutorialStep[steps.Length];
            for (int i = 0; i < steps.Length; i++)
            {
                GameObject go = new GameObject("Step" + i);
                go.transform.parent = tutorial.transform;
                go.SetActive(false);
                TutorialStepWithSubSteps step = go.AddComponent<TutorialStepWithSubSteps>();
                UnityEvent start = new UnityEvent();
                // onStepStart calls the step's ActivateSubSteps, which ties the sub-steps to the
                // moment the step itself starts.
                start.AddListener(step.ActivateSubSteps);
                Set(step, "tutorial", tutorial, "onStepStart", start);
                List<TutorialStep> own = new List<TutorialStep>();
                // "as Type[]" gives null for a single Type, and "??" then wraps that Type in a
                // one-element array. Any other object fails the cast.
                foreach (Type type in steps[i] as Type[] ?? new[] { (Type)steps[i] })
                {
                    GameObject child = new GameObject(type.Name);
                    child.transform.parent = go.transform;
                    child.SetActive(false);
                    TutorialSubStep sub = (TutorialSubStep)child.AddComponent(type);
                    // Set returns the sub-step after pointing it back at its step, so it can be
                    // added to both lists in one go.
                    own.Add(Set(sub, "parentStep", step));
                    subs.Add(sub);
                }
                Set(step, "subSteps", own.ToArray());
                tutorial.Steps[i] = step;
            }
        });
        return tutorial;
    }

    /// <summary>
    /// Items are matched by Id, so a step configured for id 5 reacts only to items made with
    /// Item&lt;T&gt;(5).
    /// </summary>
    private static T Item<T>(int id) where T : ItemData
    {
        T item = Asset<T>();
        item.Id = id;
        return item;
    }

    [Fact]
    public void BattleTutorialsStartInTurnWhenTheirConditionsHold()
    {
        BuildWorld();
        AllyBattleTutorial ally = Tut<AllyBattleTutorial>(typeof(PressButtonStep), typeof(TutorialStepTrigger), typeof(ButtonClickTutorialStep));
        SpellsBattleTutorial spells = Tut<SpellsBattleTutorial>(typeof(WaitToSelectSpellTutorialStep), typeof(SpellUseTutorialSubStep));
        UseItemsBattleTutorial items = Tut<UseItemsBattleTutorial>(typeof(WaitToClickBeginUseButtonInBattleTutorialStep), typeof(ConsumableItemUseTutorialStep));
        FirstBattleTutorial first = Tut<FirstBattleTutorial>(typeof(AttackUnitButtonClickTutorialStep), typeof(PlayerAttackEndTutorialStep), typeof(EnemyTurnEndTutorialStep), typeof(BattleWinTutorialStep));
        // The items tutorial is given the first battle tutorial, and the spells tutorial is given
        // the items tutorial. The flow below follows that order: first battle, then items, and
        // later spells.
        Set(items, "firstBattleTutor", first);
        Set(spells, "useItemsBattleTutorial", items);
        Set(Sub<PressButtonStep>(), "ButtonName", "Submit");
        Button button = Add<Button>("Next");
        Sub<ButtonClickTutorialStep>().SetTargetButton(button);
        BattleEvents battle = Events.battleEvents;

        battle.BattleStart();
        // The first battle start begins the first battle tutorial at step 0, while the items
        // tutorial stays off (-1).
        Assert.Equal(0, Step(first));
        Assert.Equal(-1, Step(items));
        ui.OpenMenu();
        // OpenMenu is ignored while a tutorial runs.
        Assert.False(menu.activeSelf);
        // An attack end before any attack start leaves step 0 in place.
        battle.PlayerAttackEnd();
        Assert.Equal(0, Step(first));
        // The attack start moves past step 0. The attack end and the enemy turn end each advance
        // once more, reaching step 3.
        battle.PlayerAttackStart();
        battle.PlayerAttackEnd();
        battle.EnemyTurnEnd();
        Assert.Equal(3, Step(first));
        battle.BattleWin();
        Assert.Equal(-1, Step(first));
        Assert.False(InTutorial);
        // Finishing the first battle tutorial sets the flag BattleTutrorial1End and lets the menu
        // open again.
        Assert.True(GameFlags.Instance.HasFlag("BattleTutrorial1End"));
        ui.OpenMenu();
        Assert.True(menu.activeSelf);

        // The second battle start begins the items tutorial, which blocks the menu again.
        // Beginning an item use and then using the item finishes it.
        battle.BattleStart();
        Assert.False(menu.activeSelf);
        Events.inventoryEvents.BeginItemUseInBattle();
        Events.inventoryEvents.ItemUseInBattle();
        Assert.False(items.GetActiveStatus());
        // The third battle start begins nothing, because both battle tutorials are done.
        battle.BattleStart();
        Assert.False(InTutorial);

        Events.playerEvents.PlayerSpellActivate();
        Events.playerEvents.UnitAddToParty(null);
        // After the spell activation and the party join, this battle start leaves the spells
        // tutorial off (-1), while the ally tutorial runs.
        battle.BattleStart();
        Assert.Equal(-1, Step(spells));
        // This click comes while the ally tutorial is still at step 0, before its click sub-step
        // (step 2) is active, so it does not count.
        button.onClick.Invoke();
        // The Submit press named in PressButtonStep is read on the next frame and moves the ally
        // tutorial to step 1.
        Input.SetButtonDown("Submit");
        EngineLoop.Frame();
        Assert.Equal(1, Step(ally));
        BoxCollider2D body = Add<BoxCollider2D>("Body");
        // The trigger step ignores an untagged collider and advances only once the collider is
        // tagged "Player".
        Sub<TutorialStepTrigger>().gameObject.SendMessage("OnTriggerEnter2D", body);
        Assert.Equal(1, Step(ally));
        body.tag = "Player";
        Sub<TutorialStepTrigger>().gameObject.SendMessage("OnTriggerEnter2D", body);
        Assert.Equal(2, Step(ally));
        // The click now reaches the active button step and ends the ally tutorial.
        button.onClick.Invoke();
        Assert.False(InTutorial);

        // With ally done, this battle start begins the spells tutorial. Selecting a spell moves it
        // to step 1, and using an attack spell ends it.
        battle.BattleStart();
        battle.PlayerSpellSelect();
        Assert.Equal(1, Step(spells));
        battle.PlayerAttackSpellUse();
        Assert.False(spells.GetActiveStatus());

        battle.BattleStart();
        // With every battle tutorial done, a further battle start leaves the player out of any
        // tutorial.
        Assert.False(InTutorial);
    }

    [Fact]
    public void PickupsStartTheItemAndSpellTutorialsOnce()
    {
        BuildWorld();
        ItemTakeTutorial take = Tut<ItemTakeTutorial>(typeof(ItemTakeTutorialStep), typeof(GameMenuOpenTutorialStep), typeof(ItemUseTutorialStep));
        Tut<SpellActivateTutorial>(typeof(SpellItemUseTutorialStep), typeof(BattleStartTutorialStep));
        // The take step waits for 3 of item id 5, and the use step waits for a use of id 5.
        Set(Sub<ItemTakeTutorialStep>(), "NeedIdToTake", 5, "needCount", 3);
        Set(Sub<ItemUseTutorialStep>(), "itemId", 5);
        UseItemData potion = Item<UseItemData>(5);
        SpellActivateItemData scroll = Item<SpellActivateItemData>(6);

        // The first pickup of any item, here id 4, starts the item take tutorial at step 0.
        Inventory.Instance.AddItem(Item<UseItemData>(4), 1);
        Assert.Equal(0, Step(take));
        Inventory.Instance.AddItem(scroll, 1);
        // The scroll does not start the spell tutorial while the item tutorial runs, so the player
        // stays NONE.
        Assert.Equal(PlayerStates.NONE, player.State);
        // Two adds of 2 hold 4 potions, which meets the 3 needed and moves the tutorial to step 1.
        Inventory.Instance.AddItem(potion, 2);
        Inventory.Instance.AddItem(potion, 2);
        Assert.Equal(1, Step(take));
        // Opening the menu completes step 1. Using the id-4 item leaves step 2 waiting, and using
        // the potion ends the tutorial.
        ui.OpenMenu();
        Assert.Equal(2, Step(take));
        Events.inventoryEvents.ItemUse(Item<UseItemData>(4));
        Assert.Equal(2, Step(take));
        Events.inventoryEvents.ItemUse(potion);
        Assert.False(InTutorial);
        // A later pickup does not restart the finished tutorial.
        Inventory.Instance.AddItem(potion, 1);
        Assert.False(InTutorial);

        // With the menu closed and no tutorial running, the scroll starts the spell tutorial and
        // marks the player BUSY.
        ui.CloseMenu();
        Inventory.Instance.AddItem(scroll, 1);
        Assert.Equal(PlayerStates.BUSY, player.State);
        // The spell activation and then a battle start finish the spell tutorial and return the
        // player to NONE. Another scroll does not restart it.
        Events.playerEvents.PlayerSpellActivate();
        Events.battleEvents.BattleStart();
        Assert.False(InTutorial);
        Assert.Equal(PlayerStates.NONE, player.State);
        Inventory.Instance.AddItem(scroll, 1);
        Assert.False(InTutorial);
    }

    [Fact]
    public void HelpPagesPageThroughAndUnblockThePlayer()
    {
        BuildWorld();
        // The button label is {currentPage}/{allPages}, counted from 1, so the first of two pages
        // reads "1/2".
        LocalizationSettings.AddStringTable("T", new Dictionary<string, string> { ["name"] = "Help", ["p0"] = "First", ["p1"] = "Second", ["btn"] = "{currentPage}/{allPages}" });
        Sprite sprite = Sprite.Create(null, default, default);
        TutorialInfo info = Asset<TutorialInfo>();
        info.TutorialName = new LocalizedString("T", "name");
        info.Pages = new[] { new TutorialInfo.InfoPage { PageDescription = new LocalizedString("T", "p0"), PageSprite = sprite }, new TutorialInfo.InfoPage { PageDescription = new LocalizedString("T", "p1") } };
        TMP_Text[] texts = null;
        TutorialInfoManager manager = null;
        TutorialInfoActivator activator = null;
        EngineLoop.Deferred(() =>
        {
            manager = AddHelpPanel();
            // Inactive texts are included too. The asserts rely on the order name, page text,
            // button label.
            texts = manager.GetComponentsInChildren<TMP_Text>(true);
            texts[2].GetComponent<LocalizeStringEvent>().StringReference = new LocalizedString("T", "btn");
            activator = Set(Add<TutorialInfoActivator>("Sign"), "tutorial", info);
        });

        // Activating the sign opens the panel on page 1 and marks the player BUSY.
        activator.Activate();
        Assert.True(manager.TutorialPanelObject.activeSelf);
        Assert.Equal(new[] { "Help", "First", "1/2" }, Array.ConvertAll(texts, t => t.text));
        Assert.Equal(PlayerStates.BUSY, player.State);

        manager.ToNextPage();
        Assert.Equal(new[] { "Help", "Second", "2/2" }, Array.ConvertAll(texts, t => t.text));
        // Page 2 has no sprite of its own, and the image keeps page 1's sprite.
        Assert.Same(sprite, manager.GetComponentInChildren<Image>(true).sprite);

        // Moving past the last page closes the panel and returns the player to NONE.
        manager.ToNextPage();
        Assert.False(manager.TutorialPanelObject.activeSelf);
        Assert.Equal(PlayerStates.NONE, player.State);
    }
}
