using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

/// <summary>
/// The inventory screen: one cell per held item, the selected item's details, the use button and
/// the ally target panels (also used by effect spells in battle).
/// </summary>
public class InventoryUI : MonoBehaviour
{
    [Header("Items")]
    [SerializeField] private GameObject ItemCellPrefab;
    [SerializeField] private Transform ItemCellParent;

    [Header("Selected item")]
    [SerializeField] private Image SelectedItemImage;
    [SerializeField] private LocalizeStringEvent SelectedItemName;
    [SerializeField] private TextMeshProUGUI SelectedItemCount;

    [Header("Targets")]
    [SerializeField] private GameObject AllyInfoPanelPrefab;
    [SerializeField] private Transform AllyInfoPanelParent;

    private ItemRuntime selectedItem;

    private void OnEnable()
    {
        Singleton<GameEventsManager>.Instance.inventoryEvents.onItemTaked += OnItemTaked;
        ShowItems();
    }

    private void OnDisable()
    {
        Singleton<GameEventsManager>.Instance.inventoryEvents.onItemTaked -= OnItemTaked;
    }

    private void OnItemTaked(ItemData item, int count)
    {
        ShowItems();
    }

    /// <summary>
    /// Rebuilds the item cells; a click on a cell selects its item.
    /// </summary>
    public void ShowItems()
    {
        DestroyChildren(ItemCellParent);
        List<ItemRuntime> items = Singleton<Inventory>.Instance.GetItemRuntimes();
        for (int i = 0; i < items.Count; i++)
        {
            CreateItemCell(items[i]);
        }

        // A selection that was used up is dropped.
        SelectItem(items.Contains(selectedItem) ? selectedItem : null);
    }

    private void CreateItemCell(ItemRuntime item)
    {
        BattleUICell cellUI = CreateCell(ItemCellPrefab, ItemCellParent, item.Data.NameLocalizedString, item.Data.Sprite);
        cellUI.Button.onClick.AddListener(() => SelectItem(item));
        Singleton<GameEventsManager>.Instance.tutorialEvents.RaiseFinishButtonCreated(cellUI.Button);
    }

    public void SelectItem(ItemRuntime item)
    {
        selectedItem = item;
        if (SelectedItemImage != null)
            SelectedItemImage.sprite = item?.Data.Sprite;
        if (SelectedItemName != null && item != null)
        {
            SelectedItemName.StringReference = item.Data.NameLocalizedString;
            SelectedItemName.RefreshString();
        }
        if (SelectedItemCount != null)
            SelectedItemCount.text = item != null ? item.Count.ToString() : string.Empty;
    }

    /// <summary>
    /// The use button: a consumable asks for an ally to use it on; any other usable item is used
    /// at once on the player unit.
    /// </summary>
    public void OnUseButton()
    {
        ItemRuntime item = selectedItem;
        if (!Singleton<Inventory>.Instance.BeginItemUse(item))
            return;

        if (item.Data is UseItemData)
        {
            ClearCells(AllyInfoPanelParent);
            List<Unit> allies = Singleton<Player>.Instance.AllyParty.Units;
            for (int i = 0; i < allies.Count; i++)
            {
                Unit ally = allies[i];
                CreateAllyInfoPanel(ally, () => UseItem(item, ally), i, AllyInfoPanelParent);
            }
        }
        else
        {
            UseItem(item, null);
        }
    }

    private void UseItem(ItemRuntime item, Unit target)
    {
        Singleton<Inventory>.Instance.UseItem(item, target);
        ShowItems();
    }

    /// <summary>
    /// The ally-side twin of BattleUI.CreateEnemyInfoPanel: the panel button and, in a battle, a
    /// click on the unit run onSelect and then remove the panels under parent. id is the ally's
    /// place in the party.
    /// </summary>
    public void CreateAllyInfoPanel(Unit unit, UnityAction onSelect, int id, Transform parent)
    {
        // Outside a battle there is no battle unit, so the unit's own sprite is shown.
        GameObject panel = unit.BattleUnit != null
            ? BattleUI.CreateUnitInfoPanel(unit, AllyInfoPanelPrefab, parent)
            : CreateCell(AllyInfoPanelPrefab, parent, unit.UnitNameString, unit.UnitSprite).gameObject;

        SelectableButton b = panel.GetComponent<SelectableButton>();
        b.onClick.AddListener(onSelect);
        b.onClick.AddListener(() => { ClearCells(parent); });

        if (unit.BattleUnit != null)
        {
            b.onSelectAction += () => Singleton<BattleHandler>.Instance.SelectBattleUnit(unit);
            unit.BattleUnit.SetOnBattleUnitClickAction(() => {
                onSelect.Invoke();
                ClearCells(parent);
            });
            unit.BattleUnit.SetOnBattleUnitSelectAction(() => Singleton<BattleHandler>.Instance.SelectBattleUnit(unit));
        }

        // Lets the tutorial react to each new target button.
        Singleton<GameEventsManager>.Instance.tutorialEvents.RaiseFinishButtonCreated(b);
    }

    // A cell showing a name and a sprite, as BattleUI.CreateUnitInfoPanel builds a unit's.
    private static BattleUICell CreateCell(GameObject prefab, Transform parent, LocalizedString name, Sprite sprite)
    {
        BattleUICell cell = Instantiate(prefab, parent).GetComponent<BattleUICell>();
        cell.LocalString.StringReference = name;
        cell.LocalString.RefreshString();
        cell.Image.sprite = sprite;
        return cell;
    }

    /// <summary>
    /// In a battle the battle screen clears, so the units' click actions are dropped too.
    /// </summary>
    private void ClearCells(Transform parent)
    {
        if (Singleton<BattleHandler>.Instance != null && Singleton<BattleHandler>.Instance.IsBattle)
        {
            Singleton<BattleHandler>.Instance.ui.ClearCells(parent);
            return;
        }
        DestroyChildren(parent);
    }

    private void DestroyChildren(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
    }
}
