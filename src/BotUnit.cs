/*
 * Drives an AI-controlled unit. From its configured weapons and actions it builds a random attack
 * plan that fits its stamina and aura budgets, then plays that plan one entry per CanAttack call.
 * The plan is rebuilt at setup, at the end of each turn and, when built from BotUnitData, on
 * action point changes; each rebuild resets the playback index. On death, unless it is the
 * player's unit, it gives drops and experience. It then registers a battle-unit death callback
 * that tells its party which slot was lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random=UnityEngine.Random;

public class BotUnit : Unit
{
    public List<IBotUnitAction> AttackList { get => attackList; }

    [SerializeField] WeaponSO[] AvailableWeapon;
    [SerializeField] UnitAction[] AvailableActions;
    [SerializeField] UnitDrop[] dropItems;
    private int selectedAttackID;
    private List<IBotUnitAction> attackList = new List<IBotUnitAction>();
    /// <summary>
    /// Parallel to attackList: entry i is the cost recorded for the action picked at step i.
    /// </summary>
    private List<int> attackCost = new List<int>();
    public Party party;

    public BotUnit(UnitData data, Party party)
    {
        ChangeUnitSettings(data);
        BotUnitData botData = data as BotUnitData;
        if (botData != null)
        {
            AvailableWeapon = botData.AvailableWeapon;
            AvailableActions = botData.AvailableActions;
            dropItems = botData.Drop;
            OnActionPointsChanged += GenerateAttackList;
        }
        this.party = party;
    }

    public override void ChangeUnitSettings(UnitData data)
    {
        base.ChangeUnitSettings(data);
        BotUnitData botData = data as BotUnitData;
        if (botData != null)
        {
            AvailableWeapon = botData.AvailableWeapon;
            AvailableActions = botData.AvailableActions;
            dropItems = botData.Drop;
            OnActionPointsChanged += GenerateAttackList;
        }
    }

    private void GenerateAttackList()
    {
        selectedAttackID = 0;
        attackList.Clear();
        attackCost.Clear();
        List<IBotUnitAction> possibleActions = new List<IBotUnitAction>();
        List<WeaponRuntime> tempEquipActions = new List<WeaponRuntime>();
        foreach (WeaponSO weaponAsset in AvailableWeapon)
        {
            // Weapons are wrapped and their runtimes equipped only for planning; all are
            // unequipped at the end of this method.
            BotWeapon newWeapon = new BotWeapon(weaponAsset);
            newWeapon.runtime.Equip(this);
            tempEquipActions.Add(newWeapon.runtime);
            possibleActions.Add(newWeapon);
        }

        foreach (IBotUnitAction action in AvailableActions)
        {
            if (action != null)
                possibleActions.Add(action);
        }

        // Local int copies, so spending during planning leaves the unit's own Stamina and Aura
        // untouched.
        int maxStam = Stamina;
        int maxAura = Aura;

        int[] availableStam = UpdateAvaiablePoints(Reaction, MaxStamina, ref maxStam);
        int[] availableAura = UpdateAvaiablePoints(Discernment, MaxAura, ref maxAura);

        while (true)
        {
            List<(IBotUnitAction action, int cost)> choiceList = new List<(IBotUnitAction action, int cost)>();
            for (int i = 0; i < possibleActions.Count; i++)
            {
                int cost = possibleActions[i].AttackCost;
                // Physical actions draw on stamina and Magic actions on aura; any other AttackType
                // is never offered.
                switch (possibleActions[i].AttackType)
                {
                    case WeaponType.Physical:
                        if (SpendPoints(cost, availableStam, maxStam))
                            choiceList.Add((possibleActions[i], cost));
                        break;
                    case WeaponType.Magic:
                        if (SpendPoints(cost, availableAura, maxAura))
                            choiceList.Add((possibleActions[i], cost));
                        break;
                }
            }

            // The loop ends when a pass finds nothing that SpendPoints accepts, so the spending
            // below must shrink the budgets for planning to finish.
            if (choiceList.Count == 0)
                break;

            // Picks uniformly among affordable actions, so the same action can repeat and plan
            // length varies between rebuilds.
            int randomIndex = Random.Range(0, choiceList.Count);
            var (pickedAction, randCost) = choiceList[randomIndex];
            attackList.Add(pickedAction);
            attackCost.Add(randCost);
            switch (pickedAction.AttackType)
            {
                case WeaponType.Physical:
                    SpendPoints(pickedAction.AttackCost, ref availableStam, ref maxStam);
                    break;
                case WeaponType.Magic:
                    SpendPoints(pickedAction.AttackCost, ref availableAura, ref maxAura);
                    break;
            }
        }

        foreach (WeaponRuntime weapon in tempEquipActions)
        {
            weapon.Unequip(this);
        }
    }

    public override bool CanAttack()
    {
        if (!IsPointsCanSpend())
            return false;

        // Runs the current entry against BattleUnit, passes its recorded cost to SpendUnitPoints,
        // then advances. Weapon entries return true and other actions false; the index moves on in
        // both cases.
        attackList[selectedAttackID].Attack(this,BattleUnit);
        SpendUnitPoints(attackCost[selectedAttackID], attackList[selectedAttackID].AttackType);

        if (attackList[selectedAttackID] is BotWeapon)
        {
            selectedAttackID++;
            return true;
        }
        else
        {
            selectedAttackID++;
            return false;
        }
    }

    public override bool IsPointsCanSpend()
    {
        if (selectedAttackID >= attackList.Count)
            return false;
        return true;
    }

    public override void EndUnitTurn()
    {
        GenerateAttackList();
        base.EndUnitTurn();
    }

    public override void SetupUnit()
    {
        base.SetupUnit();
        GenerateAttackList();
    }

    protected override void UnitDead()
    {
        OnActionPointsChanged -= GenerateAttackList;
        base.UnitDead();
        if (IsDead)
        {
            DestroyUnit();
        }
    }

    protected virtual void DestroyUnit()
    {
        // The player's own unit is skipped: no drop and no slot release.
        if (this != Singleton<Player>.Instance.AllyParty.PlayerUnit)
        {
            // The slot index is read now and captured by the callback, because GetUnitID looks the
            // unit up by reference and returns 0 if it is gone.
            int id = party.GetUnitID(this);
            GiveDrop();
            BattleUnit.transform.parent = null;
            BattleUnit.OnUnitDeadAddListener(() =>{party.UnitLost(id);});
        }
    }

    protected virtual void GiveDrop()
    {
        if (InPlayerParty)
        {
            return;
        }
        for (int i = 0; i < dropItems.Length; i++)
        {
            // Random.Range with ints returns 0 to 99, so Chance is a percentage. Chance 30
            // succeeds 30 times in 100, 100 or more always succeeds, and 0 or less never does.
            if (Random.Range(0,100) < dropItems[i].Chance)
            {
                for (int j = 0; j < dropItems[i].count; j++)
                {
                    Singleton<Inventory>.Instance.AddItem(dropItems[i].item,1);
                }
            }
        }
        Singleton<Player>.Instance.AllyParty.PlayerUnit.AddExp(UnitExp);
    }
}
