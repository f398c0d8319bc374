using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

[CreateAssetMenu(fileName = "NewWeapon", menuName = "Inventory/Weapon")]
public class WeaponSO : ItemData
{
    [Header("Damage")]
    public WeaponType WeaponType;
    public WeaponDamageFormulaSO DamageFormula;
    public int Damage;
    // Flat defence ignored, and the percent of Damage that no defence reduces (25 = 25%).
    public int ArmorIgnore;
    public int ArmorIgnoreProcent;
    // Added damage per level of the chosen characteristic.
    public int DamageStatMultiplayer;
    public WeaponCharacteristicMultiplyerType CharacteristicMultiplyerType;

    [Header("Attack")]
    public int PointsCost;
    public int HitCount = 1;
    public float HitDelay;

    [Header("Effects while equipped")]
    public BaseUnitEffectSO[] Effects = new BaseUnitEffectSO[0];

    [Header("View")]
    public Sprite AttackListSprite;
    public GameObject ProjectilePrefab;
    public AudioClip AttackClip;

    /// <summary>
    /// Stat text for tooltips: entry "WeaponDescriptionKey" of the "Items" table, filled with
    /// {damage}, {armorIgnore}, {pointsCost} and {hitCount}.
    /// </summary>
    public string GetDescription()
    {
        LocalizedString description = new LocalizedString("Items", "WeaponDescriptionKey")
        {
            { "damage", new IntVariable { Value = Damage } },
            { "armorIgnore", new IntVariable { Value = ArmorIgnore } },
            { "pointsCost", new IntVariable { Value = PointsCost } },
            { "hitCount", new IntVariable { Value = HitCount } }
        };
        return description.GetLocalizedString();
    }
}
