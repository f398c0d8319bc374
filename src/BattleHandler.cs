/*
 * Runs a turn-based fight between the player's ally party and an enemy party. StartBattle locks
 * exploration input, and once the screen transition starts, SetupBattle places the units and opens
 * the player's turn. The player acts until skipping; then the allies from index 1, and after them
 * the enemies, attack in index order, each repeating while it can, before the turn returns to the
 * player. The state field gates which handlers act, and OnUnitDead and EndBattle decide win, loss
 * or escape, with cleanup deferred to the end transition.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;

//Класс который отвечает за всё связанное с боем

public class BattleHandler : Singleton<BattleHandler>
{
    /// <summary>
    /// BattleAreaManager rolls encounters only while state is NONE, which is restored only in
    /// EndBattle's transition callback.
    /// </summary>
    [Header("States")]
    public BattleState state;
    public BattleUIState BattleUIState;

    /// <summary>
    /// True from StartBattle until EndBattle runs, which is earlier than state returning to NONE.
    /// </summary>
    public bool IsBattle;

    /// <summary>
    /// A station counts as free while it has no children; SetupBattle places ally i on station i,
    /// so there must be at least as many ally stations as ally units.
    /// </summary>
    [SerializeField] Transform[] allyBattleStation;
    [SerializeField] Transform[] enemyBattleStation;

    [SerializeField] Transform BattlePosition;

    AllyParty allyParty;
    EnemyParty enemyParty;

    [Header("UI")]
    [SerializeField] BattleUI UI;

    public BattleUI ui
    {
        get { return UI; }
    }

    private int selectedEnemyUnit; //Текущая выбранная вражеская часть
    /// <summary>
    /// During ally turns this indexes allyParty.Units, and during enemy turns enemyParty.AllUnits;
    /// OnUnitDead and ChangeTurnOnNextUnit resume from it.
    /// </summary>
    private int currentTurnUnitId; //Текущая часть 

    public EnemyParty EnemyParty { get { return enemyParty; } }

    public AllyParty AllyParty { get { return allyParty; } }

    private void Start()
    {
        allyParty = Singleton<Player>.Instance.AllyParty;
    }

    public void StartBattle(EnemyParty party)
    {
        IsBattle = true;
        enemyParty = party;
        // The "Battle" key taken here is released with the same key in EndBattle's transition
        // callback.
        Singleton<PlayerController>.Instance.AddBlock("Battle");
        Singleton<ExporationUI>.Instance.AddBlock("Battle");
        UI.TransitionImageSetStartEvent(() => { StartCoroutine(SetupBattle()); Singleton<GameEventsManager>.Instance.battleEvents.PrepareStart(); });
    }

    /// <summary>
    /// Places the unit on the first station with no children; when every station is occupied, no
    /// unit is created.
    /// </summary>
    public void CreateBattleUnit(Unit unit, bool isAlly)
    {
        Transform transformResult = null;
        Transform[] stationTransforms;

        if (isAlly)
            stationTransforms = allyBattleStation;
        else
            stationTransforms = enemyBattleStation;
        for (int i = 0; i < stationTransforms.Length; i++)
        {
            if (stationTransforms[i].childCount == 0)
            {
                transformResult = stationTransforms[i];
                break;
            }
        }

        if (transformResult != null)
        {
            CreateBattleUnit(unit, transformResult, isAlly);
        }
    }

    public BattleUnit CreateBattleUnit(Unit unit, Transform BattlePosition, bool isAlly)
    {
        // Only the first child is removed; Destroy is deferred to the end of the frame, so the old
        // object still counts as a child until then.
        if (BattlePosition.childCount != 0)
        {
            Destroy(BattlePosition.GetChild(0).gameObject);
        }

        GameObject BattleUnitObject = Instantiate(unit.UnitPrefab, BattlePosition);
        unit.UnitGameObject = BattleUnitObject;
        unit.BattleUnit = BattleUnitObject.GetComponent<BattleUnit>();
        unit.SetupUnit();
        unit.BattleUnit.Init(isAlly);
        BattleUnitObject.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);

        // Clicking the unit selects it in its party and shows it in the HUD.
        unit.BattleUnit.BaseOnBattleUnitClick = () =>
        {
            SelectBattleUnit(unit);
        };

        unit.BattleUnit.SetOnBattleUnitClickAction(unit.BattleUnit.BaseOnBattleUnitClick);
        return unit.BattleUnit;
    }

    private void DestroyAllBattleUnits()
    {
        // Destroy is deferred, so childCount does not shrink during the loop and each child index
        // stays valid.
        for (int i = 0; i < allyBattleStation.Length; i++)
        {
            for (int j = 0; j < allyBattleStation[i].childCount; j++)
            {
                Destroy(allyBattleStation[i].GetChild(j).gameObject);
            }
        }

        for (int i = 0; i < enemyBattleStation.Length; i++)
        {
            for (int j = 0; j < enemyBattleStation[i].childCount; j++)
            {
                Destroy(enemyBattleStation[i].GetChild(j).gameObject);
            }
        }
    }

    //Настройка боя

    IEnumerator SetupBattle()
    {
        state = BattleState.START;
        allyParty = Singleton<Player>.Instance.AllyParty;

        UI.StartBattleUI(BattlePosition);

        for (int i = 0; i < allyParty.Units.Count; i++)
        {
            CreateBattleUnit(allyParty.Units[i], allyBattleStation[i], true);
        }

        enemyParty.InitEnemies();

        ui.UpdateHUDInformation(allyParty.PlayerUnit);
        // The enemy party must have at least one unit after InitEnemies.
        ui.UpdateHUDInformation(enemyParty.Units[0]);

        UI.UpdateTextLocalizedString(new LocalizedString("BattleUI", "BattleBegin")
        {
            { "PartyName", enemyParty.PartyString }
        });

        allyParty.PlayerUnit.UpdateAvaiablePoints();
        UI.UpdateUnitPoints(allyParty.PlayerUnit);

        // The opening message shows for 2 seconds before BattleStart fires and the menu opens.
        yield return new WaitForSeconds(2f);

        Singleton<GameEventsManager>.Instance.battleEvents.BattleStart();

        state = BattleState.PLAYERTURN;

        UI.ShowBattleMenu("Main");

        SetPlayerTurn();
    }

    //Завершение боя

    void EndBattle()
    {
        // Losing is checked first, so if both parties are gone the battle is lost; the player's
        // death alone loses it (the party's first unit, so a lost party has lost it too). ESCAPE is
        // set by the caller and stays when neither side is gone.
        if (allyParty.PlayerUnit.IsDead)
        {
            state = BattleState.LOST;
        }
        else if (enemyParty.IsAllUnitsLost())
        {
            state = BattleState.WON;
        }

        switch(state)
        {
            case BattleState.WON:
                UI.UpdateTextLocalizedString(new LocalizedString("BattleUI", "WonKey"));
                Singleton<GameEventsManager>.Instance.battleEvents.BattleWin();
                break;

            case BattleState.LOST:
                UI.UpdateTextLocalizedString(new LocalizedString("BattleUI", "DefeatKey"));
                Singleton<Gameover>.Instance.SetGameover();
                break;

            case BattleState.ESCAPE:
                UI.UpdateTextLocalizedString(new LocalizedString("BattleUI", "EscapeKey"));
                break;
        }

        // Allies reset right away, before the transition, while the outcome text is shown.
        for(int i = 0; i < allyParty.Units.Count; i++)
        {
            allyParty.Units[i].ResetUnitBattleProperties();
        }

        // Units, events and input locks are released only after the transition hides the screen.
        UI.TransitionImageSetEndEvent(() =>
        {
            UI.EndBattleUI();
            DestroyAllBattleUnits();
            Singleton<GameEventsManager>.Instance.battleEvents.BattleEnd();

            Singleton<PlayerController>.Instance.RemoveBlock("Battle");
            Singleton<ExporationUI>.Instance.RemoveBlock("Battle");
            state = BattleState.NONE;
        }
        );

        // IsBattle clears now, but state stays WON, LOST or ESCAPE until the callback sets NONE;
        // in those states ChangeTurnOnNextUnit starts no more turns.
        IsBattle = false;
    }

    /// <summary>
    /// A death other than the player's either ends the battle, when every enemy is lost, or
    /// re-enters the current turn at the same index; for example, an enemy killed during ALLYTURN
    /// lets the same ally act again through AllyTurn(currentTurnUnitId). During WAIT nothing
    /// resumes here, and the attack callback handles it.
    /// </summary>
    public void OnUnitDead(Unit unit)
    {
        UI.UpdateTextLocalizedString(new LocalizedString("BattleUI", "UnitDead")
        {
            { "UnitName", unit.UnitNameString }
        });

        if (unit != allyParty.PlayerUnit)
        {
            if (enemyParty.IsAllUnitsLost())
            {
                EndBattle();
                return;
            }

            switch (state)
            {
                case BattleState.ALLYTURN:
                    AllyTurn(currentTurnUnitId);
                    break;
                case BattleState.ENEMYTURN:
                    EnemyTurn(currentTurnUnitId);
                    break;
                case BattleState.PLAYERTURN:
                    PlayerTurn();
                    break;
            }
        }
        else
        {
            EndBattle();
        }
    }

    /// <summary>
    /// The attacker is selected first and the target second, so the HUD ends on the target and each
    /// party marks its own unit; the wrappers let both callbacks be null.
    /// </summary>
    public void ExecuteAttack(Unit attacker, Unit target, WeaponRuntime weapon, System.Action onAttackStart = null, System.Action onAttackFinished = null)
    {
        SelectBattleUnit(attacker);
        SelectBattleUnit(target);

        UI.UpdateTextLocalizedString(new LocalizedString("BattleUI", "UnitAttackKey")
        {
            { "Unit_name", attacker.UnitNameString },
            { "Weapon_name", weapon.Data.NameLocalizedString }
        });

        attacker.Attack(() => { onAttackStart?.Invoke(); }, () => { onAttackFinished?.Invoke(); }, target, weapon);
    }

    void PlayerAttack()
    {
        // WAIT blocks the player buttons and makes OnUnitDead leave turn handling to the callback
        // below.
        state = BattleState.WAIT;
        ExecuteAttack(allyParty.PlayerUnit, enemyParty.AllUnits[enemyParty.SelectedUnit], allyParty.PlayerUnit.UnitEquipment.UnitWeapon, null, () =>
        {
            // A killed target gives the turn back, selecting a living enemy, only while the battle
            // still waits for this attack (not after the kill ended it).
            if (enemyParty.AllUnits[enemyParty.SelectedUnit].IsDead)
            {
                if (state == BattleState.WAIT) PlayerTurn();
            }
            else
            {
                // The player keeps the turn after each attack; only OnSkipButton passes it to the
                // allies.
                PlayerTurn();
            }
            Singleton<GameEventsManager>.Instance.battleEvents.PlayerAttackEnd();
            }
        );

        Singleton<GameEventsManager>.Instance.battleEvents.PlayerAttackStart();
    }

    void UnitAttack(Unit unit, Party attackedParty)
    {
        StartCoroutine(UnitAttackCoroutine(unit, attackedParty));
    }

    IEnumerator UnitAttackCoroutine(Unit unit, Party attackedParty)
    {
        // A dead unit, or a call after the battle has left ally and enemy turns, moves on by one;
        // outside those states ChangeTurnOnNextUnit does nothing, so the chain stops.
        if (unit.IsDead || (state != BattleState.ALLYTURN && state != BattleState.ENEMYTURN))
        {
            ChangeTurnOnNextUnit(1);
            yield break;
        }

        // The unit ends its turn once it is out of attacks; if that killed it, the offset 0
        // re-enters the same index, and EnemyTurn moves past a dead entry by itself.
        if(!unit.CanAttack())
        {
            unit.EndUnitTurn();
            ChangeTurnOnNextUnit(unit.IsDead ? 0 : 1);
            yield break;
        }

        // Picks any unit of the party's Units: the living ones, and the player, whose death ends
        // the battle as lost.
        Unit target = attackedParty.Units[Random.Range(0, attackedParty.Units.Count)];
        // After each hit the same unit attacks again while both survive, until CanAttack fails. A
        // dead target goes through OnUnitDead, which re-enters this unit's turn; a dead attacker
        // only raises the index.
        ExecuteAttack(unit, target, unit.UnitEquipment.UnitWeapon, null, () =>
        {
            if (!unit.IsDead && !target.IsDead)
            {
                UnitAttack(unit, attackedParty);
            }
            else if (unit.IsDead)
            {
                currentTurnUnitId++;
            }
        }
        );
        yield break;
    }


    #region turns

    //Ходь врага, зависит от битвы

    void EnemyTurn(int EnemyPartyID) 
    {
        // Enemies are walked by index over AllUnits, which keeps dead entries, so dead ones are
        // skipped one at a time.
        state = BattleState.ENEMYTURN;
        currentTurnUnitId = EnemyPartyID;

        // Past the last enemy the round ends and the player's turn begins.
        if (EnemyPartyID >= enemyParty.AllUnits.Count)
        {
            SetPlayerTurn();
            Singleton<GameEventsManager>.Instance.battleEvents.EnemyTurnEnd();
            return;
        }

        if (enemyParty.AllUnits[EnemyPartyID].IsDead)
        {
            ChangeTurnOnNextUnit(1);
            return;
        }

        // Each enemy is expected to be a BotUnit.
        BotUnit battleUnit = enemyParty.AllUnits[EnemyPartyID] as BotUnit;
        battleUnit.SetUnitTurn();

        SelectBattleUnit(battleUnit);

        // SetUnitTurn runs before this check, so a unit that dies during it does not attack; the
        // index is raised without starting another turn here.
        if (!battleUnit.IsDead)
        {
            UnitAttack(battleUnit, allyParty);
        }
        else
        {
            currentTurnUnitId++;
        }
    }

    //Ход союзника зависит от битвы

    void AllyTurn(int AllyPartyID) 
    {
        // Allies are walked over Units; past the last one, the enemies start from the index
        // GetFirstEnemy returns.
        state = BattleState.ALLYTURN;
        currentTurnUnitId = AllyPartyID;

        if (AllyPartyID >= allyParty.Units.Count)
        {
            EnemyTurn(GetFirstEnemy());
            return;
        }

        Unit battleUnit = allyParty.Units[AllyPartyID];

        // The unit acts only when SetUnitTurn returns false.
        if (!battleUnit.SetUnitTurn())
        {
            SelectBattleUnit(battleUnit);
            UnitAttack(battleUnit, enemyParty);
        }
    }

    //Возвращает 1-го попавшегося из тех кто живой

    private int GetFirstEnemy()
    {
        for(int i = 0; i < enemyParty.Units.Count;i++)
        {
            if(enemyParty.Units[i].CurrentHP != 0)
            { return i; }
        }
        return selectedEnemyUnit;
    }

    //Задаёт для игрока тут

    public void SetPlayerTurn() 
    {
        // The player's unit turn begins before the points are redrawn, so the display shows the
        // values SetUnitTurn leaves.
        allyParty.PlayerUnit.SetUnitTurn();
        UI.UpdateUnitPoints(allyParty.PlayerUnit);
        PlayerTurn();
    }

    //Ход игрока
    public void PlayerTurn()
    {
        // Also reopens the turn after an attack or a message; it resets the menu and reselects the
        // player and the first enemy in Units.
        state = BattleState.PLAYERTURN;
        UI.ShowBattleMenu("Main");
        SelectBattleUnit(allyParty.PlayerUnit);

        if(enemyParty.Units.Count > 0)
        {
            SelectBattleUnit(enemyParty.Units[0]);
        }

        UI.UpdateTextLocalizedString(new LocalizedString("BattleUI", "ChooseActionKey"));
    }
    #endregion
    #region SetActions

    //Выбирает вражеского юнита 

    public void ShowEnemy(int value)
    {
        SelectBattleUnit(enemyParty.Units[value]);
    }

    /// <summary>
    /// The HUD is updated first, then the unit is marked in whichever party holds it, with the ally
    /// party checked first.
    /// </summary>
    public void SelectBattleUnit(Unit unit)
    {
        ui.UpdateHUDInformation(unit);

        if(!CheckUnitInParty(allyParty, unit))
        {
            CheckUnitInParty(enemyParty, unit);
        }
    }

    /// <summary>
    /// Among the party's living units only the match is selected and the rest are deselected, so
    /// one unit per party stays marked, and SelectedUnit indexes AllUnits. A dead unit is neither
    /// selected nor deselected and leaves SelectedUnit as it was, yet the method still returns
    /// true.
    /// </summary>
    private bool CheckUnitInParty(Party party, Unit unit)
    {
        if(party.AllUnits.Contains(unit))
        {
            for(int i = 0; i < party.AllUnits.Count; i++)
            {
                if (!party.AllUnits[i].IsDead)
                {
                    if (unit == party.AllUnits[i])
                    {
                        party.SelectedUnit = i;
                        unit.BattleUnit?.Select();
                    }
                    else
                    {
                        party.AllUnits[i].BattleUnit?.Deselect();
                    }
                }
            }

            return true;
        }
        return false;
    }

    public Party GetUnitParty(Unit unit)
    {
        foreach (Unit partyUnit in allyParty.AllUnits)
        {
            if (partyUnit == unit)
                return allyParty;
        }
        foreach (Unit partyUnit in enemyParty.AllUnits)
        {
            if (partyUnit == unit)
                return enemyParty;
        }
        return null;
    }

    public void DoPlayerAction(int points, WeaponType weaponType, System.Action onAccept)
    {
        // Acts only during the player's turn; the menu resets to Main before the points are
        // checked.
        if (state != BattleState.PLAYERTURN)
            return;
        UI.ShowBattleMenu("Main");

        // Points are spent only on success, after which the display updates and the action runs.
        // On failure a message shows for one second, and weapon types other than Physical and
        // Magic get no message.
        if(allyParty.PlayerUnit.SpendUnitPoints(points, weaponType))
        {
            UI.UpdateUnitPoints(allyParty.PlayerUnit);
            onAccept?.Invoke();
        }
        else
        {
            switch(weaponType)
            {
                case WeaponType.Physical:
                    StartCoroutine(DisplayBattleInfoTextPlayerTurn(new LocalizedString("BattleUI", "NotEnoughActionPoints")));
                    break;
                case WeaponType.Magic:
                    StartCoroutine(DisplayBattleInfoTextPlayerTurn(new LocalizedString("BattleUI", "NotEnoughManaPoints")));
                    break;
            }
        }
    }

    //Кнопка атаки
    public void OnAttackButton()
    {
        // The cost and the point type come from the equipped weapon; the type also picks which
        // failure message DoPlayerAction shows.
        DoPlayerAction(allyParty.PlayerUnit.UnitEquipment.UnitWeapon.GetAttackCost(), allyParty.PlayerUnit.UnitEquipment.UnitWeapon.Data.WeaponType, () =>
        {
        PlayerAttack();
        }
        );
    }

    //Смена оружия

    public bool OnSwapWeapon()
    {
        // Only pays the stamina and redraws the points, returning whether the stamina was paid.
        if(allyParty.PlayerUnit.SpendStaminaForSwapWeapon())
        {
            UI.UpdateUnitPoints(allyParty.PlayerUnit);
            return true;
        }
        return false;
    }

    //Кнопка пропуска

    public void OnSkipButton()
    {
        if (state != BattleState.PLAYERTURN)
            return;
        // Index 0 is the player unit, so the ally round starts at 1.
        AllyTurn(1);
    }

    //Кнопка ухода

    public void OnEscapeButton() 
    {
        if (state != BattleState.PLAYERTURN)
            return;
        // Parties with CanEscape false ignore the button.
        if (!enemyParty.CanEscape)
            return;
        state = BattleState.ESCAPE;
        EndBattle();
    }

    //Кнопка просмоттра вражеской партии

    public void OnShowEnemyParty()
    {
        UI.DisplayEnemyInfoPanels(enemyParty, selectedEnemyUnit);
    }

    #endregion

    //Передаёт ход следующему юниту

    private void ChangeTurnOnNextUnit(int nextID = 0)
    {
        // An offset of 1 moves to the next unit and 0 re-enters the current index; in any other
        // state nothing happens.
        if (state == BattleState.ENEMYTURN)
        {
            EnemyTurn(currentTurnUnitId + nextID);
        }
        else if (state == BattleState.ALLYTURN)
        {
            AllyTurn(currentTurnUnitId + nextID);
        }
    }

    IEnumerator DisplayBattleInfoTextPlayerTurn(LocalizedString Localstring)
    {
        // WAIT blocks the player buttons for the one second the message shows, and then the turn
        // reopens.
        if (state == BattleState.PLAYERTURN)
        {
            state = BattleState.WAIT;
            UI.UpdateTextLocalizedString(Localstring);
            yield return new WaitForSeconds(1);
            PlayerTurn();
        }
    }
}
