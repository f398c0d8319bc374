/*
 * Builds the player's spell grid and turns a spell choice into a target list in the same grid.
 * ShowSpells clears the grid and creates one cell per spell of the player unit, each wired to the
 * battle tooltip on select and deselect. Clicking an attack spell replaces the grid with enemy
 * panels that cast it at the chosen enemy; any other spell lists ally panels that cast it on that
 * ally. Both tracking collections are created in Start, so ShowSpells must not run before Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellsUI : MonoBehaviour
{
    [SerializeField] private GameObject SpellPrefab;
    [SerializeField] private Transform GridParent;

    [SerializeField] private GameObject BattleUnitCellPrefab;

    private List<GameObject> CellsGameObjects; 
    private Dictionary<GameObject, SpellSO> cellsObjects;

    private void Start()
    {
        cellsObjects = new Dictionary<GameObject, SpellSO>();
        CellsGameObjects = new List<GameObject>(); 
    }

    public void ShowSpells()
    {
        // The tracking collections are reset together with the grid, so they describe only the
        // cells from the latest call.
        CellsGameObjects.Clear();
        cellsObjects.Clear();
        List<SpellSO> spells = Singleton<Player>.Instance.AllyParty.PlayerUnit.UnitSpells.Spells;

        Singleton<BattleHandler>.Instance.ui.ClearCells(GridParent);

        for (int i = 0; i < spells.Count; i++)
        {
            CreateCell(spells[i]);
        }
    }

    private void CreateCell(SpellSO spell)
    {
        GameObject spellObj = Instantiate(SpellPrefab, GridParent);

        BattleUICell cellUI = spellObj.GetComponent<BattleUICell>();
        cellUI.Image.sprite = spell.sprite;
        cellUI.LocalString.StringReference = spell.SpellNameString;  
        spell.SpellNameString.RefreshString();

        cellUI.SetSpellSettings(spell);

        cellUI.Button.onSelectAction += () =>
        {
            Singleton<BattleTooltipUI>.Instance.FillObjectData(spell.SpellNameString,
                                                               spell.SpellDescriptionString,
                                                               spell.sprite);
        };
        cellUI.Button.onDeselectAction += () =>
        {
            Singleton<BattleTooltipUI>.Instance.DeselectTooltip();
        };


        // The type check decides targeting: an AttackSpellSO goes to enemies, and every other
        // SpellSO goes to allies.
        if (spell is AttackSpellSO)
        {
            cellUI.Button.onClick.AddListener(() =>
            {
                CreateEnemyUnitsCells(spell);
                Singleton<BattleTooltipUI>.Instance.DeselectTooltip();
            });
        }
        else
        {
            cellUI.Button.onClick.AddListener(() =>
            {
                CreateAllyUnitsCells(spell);
                Singleton<BattleTooltipUI>.Instance.DeselectTooltip();
            });
        }

        // This listener is added after the targeting listener, so the spell-select event is raised
        // after the target list is built.
        cellUI.Button.onClick.AddListener(() =>
        {
            Singleton<GameEventsManager>.Instance.battleEvents.PlayerSpellSelect();
        });

        CellsGameObjects.Add(spellObj);
        // Dictionary.Add throws on a duplicate key, but each key here is a freshly instantiated
        // cell.
        cellsObjects.Add(spellObj, spell);

        Singleton<GameEventsManager>.Instance.tutorialEvents.RaiseFinishButtonCreated(cellUI.Button);
    }

    private void CreateEnemyUnitsCells(SpellSO spell)
    {
        Singleton<BattleHandler>.Instance.ui.ClearCells(GridParent);
        for (int i = 0; i < Singleton<BattleHandler>.Instance.EnemyParty.Units.Count; i++)
        {
            // The cast always succeeds here because only AttackSpellSO cells route to this method.
            AttackSpellSO AttackSpell = spell as AttackSpellSO;
            // Captured per iteration so each panel's callback targets its own enemy rather than
            // the last one.
            Unit attackedUnit = Singleton<BattleHandler>.Instance.EnemyParty.Units[i];
            Singleton<BattleHandler>.Instance.ui.CreateEnemyInfoPanel(attackedUnit, i, () =>
            {
                AttackSpell.CastAttackSpell(Singleton<Player>.Instance.AllyParty.PlayerUnit, attackedUnit);
            });
        }
    }

    private void CreateAllyUnitsCells(SpellSO spell)
    {
        Singleton<BattleHandler>.Instance.ui.ClearCells(GridParent);

        for (int i = 0; i < Singleton<Player>.Instance.AllyParty.Units.Count; i++)
        {
            Unit selectedUnit = Singleton<Player>.Instance.AllyParty.Units[i];
            Singleton<Inventory>.Instance.InventoryUI.CreateAllyInfoPanel(selectedUnit, () => spell.CastSpell(selectedUnit), i, GridParent); 
        }
    }
}
