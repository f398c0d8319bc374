/*
 * Drives the battle screen. It moves the camera between a fixed battle position and the player,
 * plays the transition animation with a callback, and fills the HUD, wave counter, info text and
 * point cells. Menus are switched by name only during the player's turn, and each switch sets the
 * battle handler's UI state. Enemy target panels are built one per party member; choosing a panel
 * or clicking the unit in the scene runs the attack callback and clears the panels.
 */
using Cinemachine;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.UI;

public class BattleUI : MonoBehaviour
{
    /// <summary>
    /// Raised at the start of every ClearCells call, before any child cell is destroyed.
    /// </summary>
    public event Action onClearBattleUnitsActions;

    [SerializeField] private BattleUIMenu[] menus;
    [SerializeField] private GameObject BattleUIObject;
    [SerializeField] private Image BackgroundImage;

    #region HUD
    [Header("HUD")]
    [SerializeField] private UnitInfoHUD playerHUD; 
    [SerializeField] private UnitInfoHUD enemyHUD; 
    #endregion

    #region MainPanel

    [Header("MainPanel")]
    [SerializeField] private TextMeshProUGUI battleInfoText; 
    [SerializeField] private LocalizeStringEvent WaveInfoText;
    [SerializeField] private LocalizeStringEvent battleInfoStringEvent;

    [SerializeField] private Transform ManaCellParent;
    [SerializeField] private GameObject ManaCellPrefab; 
    [SerializeField] private GameObject ActionCellPrefab; 
    [SerializeField] private Transform ActionCellParent;
    #endregion

    #region EnemySelectPanel
    [Header("EnemySelectPanel")]
    [SerializeField] private GameObject EnemyInfoPanelPrefab;
    [SerializeField] private Transform EnemyInfoPanelParent;
    #endregion

    #region TransitionImage
    [Header("TransitionImage")]
    [SerializeField] private Animator TransitionPanelAnimator;
    [SerializeField] private TransitionImage TransitionImage;
    #endregion
    /// <summary>
    /// Invoked with the player's unit when its points change; OnEnable hooks it to redraw the point
    /// cells.
    /// </summary>
    public delegate void OnChangeActionPoints(Unit playerUnit);
    public OnChangeActionPoints onChangeActionPoints;

    private void OnEnable()
    {
        onChangeActionPoints += UpdateUnitPoints;
        Singleton<GameEventsManager>.Instance.battleEvents.onUnitStatChange += UpdateHUDInformation;
    }
    private void OnDisable()
    {
        
        onChangeActionPoints -= UpdateUnitPoints;
        Singleton<GameEventsManager>.Instance.battleEvents.onUnitStatChange -= UpdateHUDInformation;
    }
    public void TransitionImageSetStartEvent(UnityAction OnBattleStart)
    {
        TransitionImage.StartAnimation("active");

        TransitionImage.SetEvent(OnBattleStart);
    }
    /// <summary>
    /// Wraps the end callback so the panel animator's active trigger is reset right after the
    /// callback runs.
    /// </summary>
    public void TransitionImageSetEndEvent(UnityAction OnBattleEnd)
    {
        TransitionImage.StartAnimation("active");

        TransitionImage.SetEvent(() => { OnBattleEnd.Invoke();

            TransitionPanelAnimator.ResetTrigger("active"); });
    }
    //Battle start 
    public void StartBattleUI(Transform BattlePosition)
    {

        // The scene's battle background is used only when a SceneMapData object exists; otherwise
        // the previous sprite stays.
        if(FindObjectOfType<SceneMapData>())
        {
            var sceneMapData = FindObjectOfType<SceneMapData>();
            BackgroundImage.sprite = sceneMapData.battleBackgroundSprite;
        }

        TransitionPanelAnimator.ResetTrigger("active");
        CinemachineVirtualCamera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CinemachineVirtualCamera>();

        // Follow is cleared first because the virtual camera would otherwise keep tracking its
        // target after being moved to the battle position.
        mainCamera.Follow = null;
        mainCamera.transform.position = new Vector2(BattlePosition.position.x, BattlePosition.position.y);
        BattleUIObject.SetActive(true);
    }
    //Battle end 
    public void EndBattleUI()
    {
        // Snaps the camera to the player's position before follow resumes on the player.
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;

        CinemachineVirtualCamera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CinemachineVirtualCamera>();

        mainCamera.transform.position = new Vector2(player.position.x, player.position.y);
        mainCamera.Follow = player;

        BattleUIObject.SetActive(false);
    }
    //Updates Main Text (Up of screen) 
    public void UpdateBattleInfoText(string text)
    {
        battleInfoText.text = text;
    }

    public void UpdateTextLocalizedString(LocalizedString Localstring)
    {
        battleInfoStringEvent.StringReference = Localstring;

        battleInfoText.text = Localstring.GetLocalizedString();
    }

    public void UpdateWaveCounter(EnemyParty party) 
    {
        // The wave index is shown 1-based, so CurrentWave 0 with 3 waves displays as wave 1 of 3.
        WaveInfoText.StringReference["currentWave"] = new IntVariable { Value = party.CurrentWave + 1 };
        WaveInfoText.StringReference["WavesCount"] = new IntVariable { Value = party.WavesCount };
        WaveInfoText.RefreshString();
    }
    /// <summary>
    /// Rebuilds both point rows from scratch: all existing cells are destroyed, then one cell is
    /// made for each positive entry. For example, points {2, 0, 1} give two cells showing 2 and 1.
    /// </summary>
    public void UpdateUnitPoints(Unit unit)
    {
        //Action Point
        for (int i = 0; i < ActionCellParent.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays stable while this
            // loop runs.
            Destroy(ActionCellParent.GetChild(i).gameObject);
        }
        //Mana points 
        for (int i = 0; i < ManaCellParent.childCount; i++)
        {
            Destroy(ManaCellParent.GetChild(i).gameObject);
        }

        //Action Points
        for (int i = 0; i < unit.AvaiableUnitPoints.Length; i++)
        {
            if (unit.AvaiableUnitPoints[i] > 0)
            {
                GameObject actionCell = Instantiate(ActionCellPrefab, ActionCellParent);
                actionCell.GetComponent<BattleCellActionUI>().pointsText.text = unit.AvaiableUnitPoints[i].ToString();
            }
        }

        // Mana points 
        for (int i = 0; i < unit.AvaiableUnitManaPoints.Length; i++)
        {
            if (unit.AvaiableUnitManaPoints[i] > 0)
            {
                GameObject actionCell = Instantiate(ManaCellPrefab, ManaCellParent);
                actionCell.GetComponent<BattleCellActionUI>().pointsText.text = unit.AvaiableUnitManaPoints[i].ToString();
            }
        }
    }

    //Shows certain menu
    public void ShowBattleMenu(string MenuName)
    {
        // Menu switching is ignored unless the battle is in the player's turn.
        if (Singleton<BattleHandler>.Instance.state != BattleState.PLAYERTURN)
            return; 

        for (int i = 0; i < menus.Length; i++)
        {
            // Only the matching menu is activated and focused and every other menu is hidden; if
            // no name matches, all menus are hidden and the UI state is left unchanged.
            if (menus[i].MenuName == MenuName)
            {
                Singleton<BattleHandler>.Instance.BattleUIState = menus[i].state;

                menus[i].FirstSelectable.Select();
                menus[i].Menu.SetActive(true);
            }  
            else
                menus[i].Menu.SetActive(false);
        }
    }

    /// <summary>
    /// Replaces any existing target panels with one panel per enemy in party order, so each panel's
    /// id matches the unit's index in party.Units.
    /// </summary>
    public void DisplayEnemyInfoPanels(EnemyParty party, int SelectedEnemyID)
    {
        ClearCells(EnemyInfoPanelParent); 

        for (int i = 0; i < party.Units.Count; i++)
        {
            CreateEnemyInfoPanel(party.Units[i], i, () => { Singleton<BattleHandler>.Instance.OnAttackButton(); });  
        }
    }

    /// <summary>
    /// Instantiates a panel under the parent and fills its localized name and HUD sprite from the
    /// unit; callers attach behaviour to the returned object.
    /// </summary>
    public static GameObject CreateUnitInfoPanel(Unit unit, GameObject panelPrefab, Transform panelParent)
    {
        GameObject panel = Instantiate(panelPrefab, panelParent);
        BattleUICell UICell = panel.GetComponent<BattleUICell>();

        UICell.LocalString.StringReference = unit.UnitNameString;
        UICell.LocalString.RefreshString();

        UICell.Image.sprite = unit.BattleUnit.UnitHUDSprite;

        return panel;
    }

    /// <summary>
    /// The attack callback is attached both to the panel button and to the unit's in-scene click,
    /// and both paths clear all target panels. Selecting the panel highlights the enemy by id,
    /// while hovering the unit selects it directly.
    /// </summary>
    public void CreateEnemyInfoPanel(Unit unit, int id, UnityAction onAttack)
    {
        GameObject panel = CreateUnitInfoPanel(unit, EnemyInfoPanelPrefab, EnemyInfoPanelParent);
        SelectableButton b = panel.GetComponent<SelectableButton>();

        b.onClick.AddListener(onAttack);
        b.onClick.AddListener(() => { ClearCells(EnemyInfoPanelParent); });

        b.onSelectAction += () => Singleton<BattleHandler>.Instance.ShowEnemy(id);

        unit.BattleUnit.SetOnBattleUnitClickAction(() => {
            onAttack.Invoke();
            ClearCells(EnemyInfoPanelParent);
        });
        unit.BattleUnit.SetOnBattleUnitSelectAction(() => Singleton<BattleHandler>.Instance.SelectBattleUnit(unit));

        // Raises the tutorial button-created event with this panel's button.
        Singleton<GameEventsManager>.Instance.tutorialEvents.RaiseFinishButtonCreated(b);
    }

    public void UpdateHUDInformation(Unit unit)
    {
        // Stat changes outside a battle are ignored.
        if (!Singleton<BattleHandler>.Instance.IsBattle)
            return;

        // Units in the player's ally party go to the player HUD; any other unit is shown on the
        // enemy HUD.
        if (Singleton<Player>.Instance.AllyParty.AllUnits.Contains(unit))
            playerHUD.UpdateHUD(unit);
        else
            enemyHUD.UpdateHUD(unit);
    }

    public UnitInfoHUD getPlayerHUD() {  return playerHUD; }

    public UnitInfoHUD getEnemyHUD() { return enemyHUD; }

    public void OnAttackButton()
    {
        Singleton<BattleHandler>.Instance.OnShowEnemyParty();
    }

    public void ClearCells(Transform parentTransform)
    {
        onClearBattleUnitsActions?.Invoke(); 
        for (int i = 0; i < parentTransform.childCount; i++)
        {
            Destroy(parentTransform.GetChild(i).gameObject);
        }
    }

    public void OnCloseTargetSelectionPanel()
    {
        ClearCells(EnemyInfoPanelParent);
    }

}

[System.Serializable]
public class BattleUIMenu
{
    public string MenuName;
    public GameObject Menu;

    public Selectable FirstSelectable;
    public BattleUIState state;
}
