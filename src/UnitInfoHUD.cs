/*
 * Shows a unit's name, level, HP and portrait, then fills two grids of reusable cells: one for
 * active effects and one for actions. Cells are pooled per grid. Each redraw reuses or
 * instantiates cells by index and hides any left over from a longer previous list. Bot units list
 * their attacks with repeats folded into a count, while a player unit gets a single cell for its
 * equipped weapon.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

public class UnitInfoHUD : MonoBehaviour
{
    [SerializeField] protected TextMeshProUGUI unitNameText;
    [SerializeField] protected LocalizeStringEvent unitNameEvent;
    [SerializeField] protected TextMeshProUGUI unitLVLText;
    [SerializeField] protected TextMeshProUGUI unitHPText;
    [SerializeField] protected Slider unitHPSlider;
    [SerializeField] protected Image UnitImage;

    [SerializeField] protected Transform EffectGridTransform;
    [SerializeField] protected Transform ActionsGridTransform;

    [SerializeField] protected GameObject EffectCellPrefab;

    private List<GameObject> createdEffectCells = new List<GameObject>();
    private List<GameObject> createdActionCells = new List<GameObject>();
    public virtual void UpdateHUD(Unit unit)
    {
        unitNameEvent.StringReference = unit.UnitNameString;
        unitNameEvent.StringReference.RefreshString(); 

        unitLVLText.text = unit.UnitLevel.ToString();
        unitHPText.text = "HP:" + unit.CurrentHP.ToString() + "/" + unit.MaxHP.ToString(); 
        unitHPSlider.maxValue = unit.MaxHP;
        unitHPSlider.value = unit.CurrentHP;
        // Null-conditional access leaves the portrait empty when the unit has no battle unit.
        UnitImage.sprite = unit.BattleUnit?.UnitHUDSprite;

        
        DrawEffects(unit);

        if (unit is BotUnit botUnit)
        {
            DrawActions(botUnit);
        }
        if (unit is PlayerUnit player)
        {
            // A count of 0 leaves the cell's number text empty, so the weapon cell shows only its
            // icon.
            CreateCell(ActionsGridTransform, 0, createdActionCells, unit.UnitEquipment.UnitWeapon.Data.NameLocalizedString.GetLocalizedString(), unit.UnitEquipment.UnitWeapon.Data.GetDescription(), 0, unit.UnitEquipment.UnitWeapon.Data.AttackListSprite);
        }
    }

    protected void DrawEffects(Unit unit)
    {
        for (int i = 0; i < EffectGridTransform.childCount; i++)
        {
            if (i > unit.UnitActivedEffects.Count)
                EffectGridTransform.GetChild(i).gameObject.SetActive(false);
        }

        // With no effects the whole grid is hidden, and pooled cells keep their old state until
        // the next non-empty draw.
        if (unit.UnitActivedEffects.Count == 0)
        {
            EffectGridTransform.gameObject.SetActive(false);
            return;
        }
        else
            EffectGridTransform.gameObject.SetActive(true);

        int activeEffectCount = 0; 

        for (int i = 0; i < unit.UnitActivedEffects.Count; i++)
        {
            var effect = unit.UnitActivedEffects[i];

            CreateCell(EffectGridTransform, activeEffectCount++, createdEffectCells, effect.EffectNameString.GetLocalizedString(), effect.GetLocalizedDescription(), effect.Duratation, effect.EffectSprite);
        }

        // Pooled cells beyond the effects drawn this time are hidden; for example, 5 pooled cells
        // and 2 effects hide cells 2 to 4.
        for (int i = activeEffectCount; i < createdEffectCells.Count; i++)
        {
            createdEffectCells[i].SetActive(false);
        }
    }
    protected void DrawActions(BotUnit botUnit)
    {
        List<IBotUnitAction> botUnitActions = botUnit.AttackList;

        if (botUnitActions.Count == 0)
        {
            ActionsGridTransform.gameObject.SetActive(false);
            return;
        }
        else
            ActionsGridTransform.gameObject.SetActive(true);

        // Consecutive references to the same action object are merged into one cell with a count.
        // For example, A, A, B gives cells A with count 2 and B with count 1. The loop stops
        // before the last item, which the call after the loop writes. Equal actions that are not
        // adjacent get separate cells.
        int count = 1;
        int activeActionCount = 0;
        for (int i = 0; i < botUnitActions.Count - 1; i++)
        {
            if (botUnitActions[i] == botUnitActions[i +  1])
            {
                count++;
            }
            else
            {
                CreateCell(ActionsGridTransform, activeActionCount++, createdActionCells, botUnitActions[i].AttackName, botUnitActions[i].AttackDescription, count, botUnitActions[i].AttackSprite);
                count = 1;
            }
        }
        CreateCell(ActionsGridTransform, activeActionCount++, createdActionCells, botUnitActions[botUnitActions.Count - 1].AttackName, botUnitActions[botUnitActions.Count - 1].AttackDescription, count, botUnitActions[botUnitActions.Count - 1].AttackSprite);

        for (int i = activeActionCount; i < createdActionCells.Count; i++)
        {
            createdActionCells[i].SetActive(false);
        }
    }

    private void CreateCell(Transform parent, int index, List<GameObject> pool, string Name, string Description, int count, Sprite sprite)
    {

        GameObject cellObj = null;
        // Reuses the pooled cell at this index when one exists; otherwise it instantiates a cell
        // under the parent and appends it, so pool index and draw order stay aligned.
        if (index < pool.Count)
        {
            cellObj = pool[index];
            cellObj.SetActive(true);
        }
        else
        {
            cellObj = Instantiate(EffectCellPrefab, parent);
            pool.Add(cellObj);
        }

        EffectCellUI effectCell = cellObj.GetComponent<EffectCellUI>();
        effectCell.EffectImage.sprite = sprite; 

        // Each call wraps the values in a new info object; SetInfo also refreshes the tooltip if
        // the pointer is over this cell.
        UnitCell cell = new UnitCell() { Name = Name, Description = Description, count = count, Sprite = sprite };

        effectCell.SetInfo(cell);

        // Counts from 1 to 49 are displayed, while zero, negatives and 50 or more show no number;
        // for example, a duration of 3 shows 3.
        if (count < 50 && count > 0) 
            effectCell.DuratationText.text = count.ToString();
        else if (count <= 0) 
            effectCell.DuratationText.text = "";
        else
            effectCell.DuratationText.text = "";
    }

    /// <summary>
    /// Plain holder passed to the cell as its tooltip info.
    /// </summary>
    private class UnitCell : IUnitCellInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public Sprite Sprite { get; set; }
        public int count { get; set; }

    }

}
