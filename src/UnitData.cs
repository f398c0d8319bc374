/*
 * Template asset holding a unit's starting name, visuals, level, experience, upgrade data, stats,
 * equipment preset, hurt sound and behavior specs. Unit.ChangeUnitSettings copies these values
 * into a runtime unit, builds its equipment from the preset and creates a runtime from each
 * non-null behavior spec. Fields are private and serialized, and the getters below expose them
 * read-only.
 */
using UnityEngine;
using UnityEngine.Localization;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "NewUnitData", menuName = "Combat/Unit/Unit")]
public class UnitData : ScriptableObject
{
    [Header("Unit Info")]
    public int UnitID;
    [SerializeField] private string unitName;
    [SerializeField] private LocalizedString unitNameString;
    [SerializeField] private Sprite unitSprite;
    [SerializeField] private GameObject unitPrefab;

    [Header("Equipment")]
    public UnitEquipmentPreset unitEquipmentPreset;

    [Header("Unit LVL")]
    [SerializeField] private int unitLevel;
    [SerializeField] private int unitExp;
    /// <summary>
    /// Exposed read-only through UnitRequireExp.
    /// </summary>
    [SerializeField] private int unitRequireExp;
    public UnitUpgrade unitUpgrade;

    [Header("Unit Stats")]
    [SerializeField] private UnitStats unitStats;

    [Header("Audio")]
    [SerializeField] private AudioClip hurtAudioClip;

    [Header("Behaviors (Specs)")]
    public List<BehaviorSpec> behaviors;


    public string UnitName { get => unitName; }
    public LocalizedString UnitNameString { get => unitNameString; }
    public Sprite UnitSprite { get => unitSprite; }

    public GameObject UnitPrefab { get => unitPrefab; }

    public UnitStats UnitStats { get => unitStats; }

    public int UnitLevel { get => unitLevel; }
    public int UnitExp { get => unitExp; }
    public int UnitRequireExp { get => unitRequireExp; }
    public AudioClip HurtAudioClip { get => hurtAudioClip; }
}
