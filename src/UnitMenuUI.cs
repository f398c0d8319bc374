/*
 * Fills the character stats panel for one unit. Each stat is pushed into its localized string as
 * variable "0". HP is shown as text and on a slider. Equipment cells show the item or a localized
 * "not equipped" line for the slot. Upgrade buttons appear only while the unit has upgrade points,
 * and each is rewired to upgrade its stat and then refresh the whole panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.UI;

public class UnitMenuUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI UnitHpText;
    [SerializeField] private LocalizeStringEvent LVLStringEvent;
    [SerializeField] private LocalizeStringEvent ExpStringEvent;
    [SerializeField] private LocalizeStringEvent ExpToNextLVLStringEvent;
    [SerializeField] private LocalizeStringEvent StaminaStringEvent;
    [SerializeField] private LocalizeStringEvent ReactionStringEvent;
    [SerializeField] private LocalizeStringEvent AuraStringEvent;
    [SerializeField] private LocalizeStringEvent DiscernmentStringEvent;

    [SerializeField] private LocalizeStringEvent PhysicalStrenghtStringEvent;
    [SerializeField] private LocalizeStringEvent PhysicalDefenceStringEvent;

    [SerializeField] private LocalizeStringEvent MagicStrenghtStringEvent;
    [SerializeField] private LocalizeStringEvent MagicDefenceStringEvent;

    [SerializeField] private LocalizeStringEvent UpgradePointsStringEvent;

    [SerializeField] private Slider UnitHealthSlider;
    [SerializeField] private Image UnitImage;

    [SerializeField] private UnitEquipedCellUI UnitWeapon;
    [SerializeField] private UnitEquipedCellUI UnitHat;
    [SerializeField] private UnitEquipedCellUI UnitClothes;
    [SerializeField] private UnitEquipedCellUI UnitBoots;
    [SerializeField] private UnitEquipedCellUI UnitAccesory;


    [SerializeField] private GameObject StatsGridObject;
    private UnitUpgradeButton[] upgradeButtons;
    private void Start()
    {
        // Includes inactive children, because the buttons are hidden whenever there are no points.
        // UpdateInformation needs this array, so Start must run first.
        upgradeButtons = StatsGridObject.GetComponentsInChildren<UnitUpgradeButton>(true);
    }

    public void UpdatePlayerInfo()
    {
        UpdateInformation(Player.Instance.AllyParty.PlayerUnit);
    }
    public void UpdateInformation(Unit unit)
    {
        UnitImage.sprite = unit.UnitSprite;

        SetVariableText(unit.UnitLevel, LVLStringEvent);
		SetVariableText(unit.UnitExp, ExpStringEvent);
		SetVariableText(unit.UnitRequiredExp, ExpToNextLVLStringEvent);
		SetVariableText(unit.MaxStamina, StaminaStringEvent);
		SetVariableText(unit.Reaction, ReactionStringEvent);
		SetVariableText(unit.MaxAura, AuraStringEvent);
		SetVariableText(unit.Discernment, DiscernmentStringEvent);

		SetVariableText(unit.PhysicalDefencePercent, PhysicalStrenghtStringEvent);
		SetVariableText(unit.PhysicalDefence, PhysicalDefenceStringEvent);

		SetVariableText(unit.MagicalDefencePercent, MagicStrenghtStringEvent);
		SetVariableText(unit.MagicalDefence, MagicDefenceStringEvent);
		SetVariableText(unit.unitUpgrade.UpgradePoints, UpgradePointsStringEvent);
		UnitHpText.text = unit.CurrentHP.ToString() + "/" + unit.MaxHP.ToString();
        UnitHealthSlider.maxValue = unit.MaxHP;
        UnitHealthSlider.value = unit.CurrentHP;

        // The weapon cell is filled directly, unlike the armour slots, which go through
        // CheckEquipment.
        UnitWeapon.ItemImage.sprite = unit.UnitEquipment.UnitWeapon.Data.Sprite;
		UnitWeapon.LocalizedString.StringReference = unit.UnitEquipment.UnitWeapon.Data.NameLocalizedString;
        UnitWeapon.LocalizedString.StringReference.RefreshString();
		CheckEquipment(unit.UnitEquipment.UnitHat.Data, UnitHat, "statsHatKey");
        CheckEquipment(unit.UnitEquipment.UnitClothes.Data, UnitClothes, "statsClothesKey");
        CheckEquipment(unit.UnitEquipment.UnitBoots.Data, UnitBoots, "statsBootsKey");
        CheckEquipment(unit.UnitEquipment.UnitAccessory.Data, UnitAccesory, "statsAccessory");

        if (unit.unitUpgrade.UpgradePoints > 0)
		{
            foreach (UnitUpgradeButton upgradeBtn in upgradeButtons)
            {
                    upgradeBtn.gameObject.SetActive(true);

                    Button button = upgradeBtn.GetComponent<Button>();
                    // Clearing first keeps listeners from piling up across refreshes. Otherwise
                    // one click would run several upgrades.
                    button.onClick.RemoveAllListeners();
                    button.onClick.AddListener(() => { unit.unitUpgrade.UpgradeStat(upgradeBtn.statToUpgrade, unit); });
                    // The refresh runs after the upgrade, so spending the last point hides the
                    // buttons.
                    button.onClick.AddListener(() => { UpdateInformation(unit); });

            }
        }
		else
		{
            foreach (UnitUpgradeButton upgradeBtn in upgradeButtons)
            {
                upgradeBtn.gameObject.SetActive(false);
            }
        }
    }

	private void CheckEquipment(ArmorItemSO Equipment, UnitEquipedCellUI EquipmentUI, string StatisticKey)
	{
        if (Equipment != null)
        {
            EquipmentUI.ItemImage.color = new Color(1f, 1f, 1f, 1f);
            EquipmentUI.ItemImage.sprite = Equipment.Sprite;
            EquipmentUI.LocalizedString.StringReference = Equipment.NameLocalizedString;
			EquipmentUI.LocalizedString.StringReference.RefreshString();
		}
        else
        {
            // An empty slot hides its icon by setting alpha to 0. Its label nests the slot's name
            // under the variable "key".
            EquipmentUI.ItemImage.color = new Color(1f, 1f, 1f, 0f);
            var itemNotEquiped = new LocalizedString("GameMenuUI", "statsItemNotEquipedKey");
            itemNotEquiped.Add("key", new LocalizedString("GameMenuUI", StatisticKey));
            EquipmentUI.LocalizedString.StringReference = itemNotEquiped;
            EquipmentUI.LocalizedString.StringReference.RefreshString();
        }
    }
    private void SetVariableText(int variable, LocalizeStringEvent stringEvent)
    {
        var v = new IntVariable();

        v.Value = variable;
        // Removing the old "0" first lets the new value be added on every refresh without hitting
        // an existing entry.
        stringEvent.StringReference.Remove("0");
        stringEvent.StringReference.Add("0", v);
        stringEvent.RefreshString();

    }
}
