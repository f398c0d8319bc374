/*
 * Holds one combat unit's runtime state. Most stat getters return a base field plus the matching
 * unitStats bonus, while armor, effects and setters only change the base fields. A unit is filled
 * from a UnitData template by ChangeUnitSettings or from saved data by LoadUnit. In battle,
 * SetUnitTurn runs effects and refills the point pools. Attacks and spells spend from these pools,
 * and Attack runs a timed multi-hit coroutine. Damage passes through TakeDamage into
 * OnHealthChange, which clamps health and triggers UnitDead once. Experience raises the level in a
 * loop using a growing requirement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;


[System.Serializable]
public class Unit
{
    [Header("Unit Info")]
    public int UnitID;
    [SerializeField] private string unitName;
    [SerializeField] private LocalizedString unitNameString;
    [SerializeField] private Sprite unitSprite;
    [SerializeField] private GameObject unitPrefab;
    [SerializeField] private UnitSpells unitSpells;
    public string UnitName
    {
        get => unitName;
    }
    public LocalizedString UnitNameString
    {
        get => unitNameString;
    }
    public GameObject UnitPrefab
    {
        get => unitPrefab;
    }
    public Sprite UnitSprite
    {
        get => unitSprite;
    }
    public int UnitLevel
    {
        get => unitLevel;
    }
    public int UnitExp
    {
        get => unitExp;
    }
    public int UnitRequiredExp
    {
        get => unitRequiredExp;
    }
    [Header("Equipment")]
    [SerializeField] public UnitEquipment UnitEquipment = new UnitEquipment();
    [Header("Unit LVL")]
    [SerializeField] private int unitLevel;
    [SerializeField] private int unitExp;
    /// <summary>
    /// Starting requirement; each level-up replaces it using the formula in UpLevel.
    /// </summary>
    [SerializeField] protected int unitRequiredExp = 50;
    public UnitUpgrade unitUpgrade;
    /// <summary>
    /// Bonus values added on top of the base fields by the MaxHP, MaxStamina, Reaction, MaxAura,
    /// Discernment and defence getters.
    /// </summary>
    public UnitStats unitStats;
    [Header("Unit HP")]
    [SerializeField] private int currentHP;
    [SerializeField] private int maxHP;
    [SerializeField] private int regeneration;
    [Header("Unit Stamina")]
    [SerializeField] private int stamina;
    [SerializeField] private int maxStamina;
    [SerializeField] private int reaction;
    [Header("Unit Mana")]
    [SerializeField] private int aura;
    [SerializeField] private int maxAura;
    [SerializeField] private int discernment;
    [Header("Unit Base stats")]
    [SerializeField] private int physicalDefencePercent;
    [SerializeField] private int physicalDefence;
    [SerializeField] private int magicalDefencePercent;
    [SerializeField] private int magicalDefence;
    [Header("Audio")]
    [SerializeField] private AudioClip hurtAudioClip;



    public int CurrentHP
    {
        get => currentHP;
    }
    /// <summary>
    /// Base maxHP, which armor and MaxHealth effects change, plus the stat bonus.
    /// </summary>
    public int MaxHP
    {
        get => maxHP + unitStats.maxHP;
    }   
    public bool IsDead
    {
        get => currentHP <= 0;
    }
    public int Regeneration
    {
        get => regeneration;
    }



    public int Stamina
    {
        get => stamina;
    }
    /// <summary>
    /// The setter writes only the base field, so setting 8 with a bonus of 2 reads back as 10.
    /// OnActionPointsChanged is raised only when the base value actually changes. Reaction, MaxAura
    /// and Discernment below follow the same rule.
    /// </summary>
    public int MaxStamina
    {
        get => maxStamina + unitStats.maxStamina;
        set
        {
            if(maxStamina != value)
            {
                maxStamina = value;
                OnActionPointsChanged?.Invoke();
            }
        }
    }
    public int Reaction
    {
        get => reaction + unitStats.reaction;
        set
        {
            if (reaction != value)
            {
                reaction = value;
                OnActionPointsChanged?.Invoke();
            }
        }
    }


    public int Aura
    {
        get => aura;
    }
    public int MaxAura
    {
        get => maxAura + unitStats.maxAura;
        set
        {
            if (maxAura != value)
            {
                maxAura = value;
                OnActionPointsChanged?.Invoke();
            }
        }
    }
    public int Discernment
    {
        get => discernment + unitStats.discernment;
        set
        {
            if (discernment != value)
            {
                discernment = value;
                OnActionPointsChanged?.Invoke();
            }
        }
    }


    public int PhysicalDefencePercent
    {
        get => physicalDefencePercent + unitStats.physicalDefencePercent;
    }
    public int PhysicalDefence
    {
        get => physicalDefence + unitStats.physicalDefence;
    }
    public int MagicalDefencePercent
    {
        get => magicalDefencePercent + unitStats.magicalDefencePercent;
    }
    public int MagicalDefence
    {
        get => magicalDefence + unitStats.magicalDefence;
    }


    /// <summary>
    /// Per-slot physical points built by UpdateAvaiablePoints and zeroed slot by slot by
    /// SpendPoints; the mana array below works the same way for aura.
    /// </summary>
    [HideInInspector]
    public int[] AvaiableUnitPoints;
    [HideInInspector]
    public int[] AvaiableUnitManaPoints;

    [HideInInspector]
    public GameObject UnitGameObject;
    [HideInInspector]
    public BattleUnit BattleUnit;

    /// <summary>
    /// damage is passed by ref so each listener can change the amount before defence is applied.
    /// </summary>
    public delegate void OnDamageTake(Unit UnitDoingAttack, Unit UnitTakedDamage, ref int damage);
    public event Unit.OnDamageTake OnDamageTaken;

    public event Action<UnitEffect, Unit> onEffectAdd;
    /// <summary>
    /// On turn activate
    /// </summary>
    public event Action<Unit> onUnitTurn;
    /// <summary>
    /// On Health Changed. int - Unit Health. int - Unit Max Health
    /// </summary>
    public event Action<int, int> OnHealthChanged;
    public event Action OnUnitDead;

    /// <summary>
    /// On Attack. First Unit - Unit doing attack. Second Unit - Unit, which take a damage
    /// </summary>
    public event Action<Unit, Unit> OnAttack;

    public event Action OnActionPointsChanged;

    /// <summary>
    /// One runtime per behavior spec, created in ChangeUnitSettings. A slot can be null, and all
    /// non-null runtimes are detached on death.
    /// </summary>
    private IUnitBehaviorRuntime[] behaviors;

    public List<UnitEffect> UnitActivedEffects = new List<UnitEffect>();
    public UnitSpells UnitSpells => unitSpells;
    /// <summary>
    /// Set by weapon.Attack on each hit, so it holds only the amount from the most recent hit.
    /// </summary>
    private int lastDeadledDamage;
    public bool InPlayerParty;
    /// <summary>
    /// Creates default objects so the getters that read unitStats and the equipment calls have
    /// objects to use before ChangeUnitSettings or LoadUnit runs.
    /// </summary>
    public Unit()
    {
        UnitEquipment = new UnitEquipment();
        unitUpgrade = new UnitUpgrade();
        unitNameString = new LocalizedString();
        unitSpells = new UnitSpells();
        unitStats = new UnitStats(null);
    }

    /// <summary>
    /// unitStats must be assigned before currentHP = MaxHP, because MaxHP reads it. The name string
    /// is rebuilt from the same table references so the unit does not share the template's
    /// LocalizedString object. Spells start empty.
    /// </summary>
    public virtual void ChangeUnitSettings(UnitData data)
    {
        UnitID = data.UnitID;
        unitName = data.UnitName;
        unitSprite = data.UnitSprite;
        unitNameString = new LocalizedString(data.UnitNameString.TableReference, data.UnitNameString.TableEntryReference);
        unitPrefab = data.UnitPrefab;
        unitUpgrade = new UnitUpgrade(data.unitUpgrade);

        unitSpells = new UnitSpells();

        unitLevel = data.UnitLevel;
        unitExp = data.UnitExp;

        hurtAudioClip = data.HurtAudioClip;

        unitStats = new UnitStats(data.UnitStats);
        currentHP = MaxHP;

        // Removes the stat bonuses of the currently equipped armor from the base fields before the
        // equipment is replaced by the preset's. These removals also lower currentHP by each
        // item's HP.
        foreach (ArmorRuntime armor in new[] { UnitEquipment.UnitHat, UnitEquipment.UnitClothes, UnitEquipment.UnitBoots, UnitEquipment.UnitAccessory })
            OnArmorChange(null, armor.Data);
        UnitEquipment = data.unitEquipmentPreset.CreateEquipment(this);

        // Behavior runtimes are only created when the template lists specs. A null spec or a null
        // runtime leaves a null slot, which is not attached.
        if (data.behaviors != null && data.behaviors.Count > 0)
        {
            behaviors = new IUnitBehaviorRuntime[data.behaviors.Count];
            for (int i = 0; i < data.behaviors.Count; i++)
            {
                var runtime = data.behaviors[i]?.CreateRuntime();
                behaviors[i] = runtime;
                if (runtime != null)
                    runtime.Attach(this); 
            }
        }
    }

    /// <summary>
    /// Copies saved progress over the current values, but not the name, sprite, prefab or base stat
    /// fields. UnitSpells is a class, so this unit and data end up holding the same spell list
    /// object.
    /// </summary>
    public virtual void LoadUnit(Unit data)
    {
        UnitID = data.UnitID;
        unitLevel = data.UnitLevel;
        currentHP = data.CurrentHP;
        unitSpells = data.UnitSpells;
        stamina = data.Stamina;

        aura = data.Aura;

        unitExp = data.UnitExp;
        unitRequiredExp = data.UnitRequiredExp;

        unitStats = data.unitStats;

        if (unitUpgrade != null)
            unitUpgrade.Load(data.unitUpgrade);
    }
    #region Health
    #region On Health Change
    /// <summary>
    /// Adds value and clamps the result to 0..MaxHP. For example, 10 HP with MaxHP 30: -15 gives 0
    /// and calls UnitDead, and +40 gives 30. The HUD and OnHealthChanged always receive the clamped
    /// value, which is also returned.
    /// </summary>
    public virtual int OnHealthChange(int value)
    {
        bool wasDead = IsDead;
        currentHP += value;
        if (currentHP <= 0)
        {
            currentHP = 0;

            // UnitDead runs only on the call that takes a living unit to zero, not on later ones.
            if (!wasDead) UnitDead();
        }
        else if (currentHP > MaxHP)
            currentHP = MaxHP;
        Singleton<BattleHandler>.Instance.ui.UpdateHUDInformation(this);
        OnHealthChanged?.Invoke(currentHP, MaxHP);
        return currentHP;
    }
    /// <summary>
    /// The floating text shows the requested value, not the clamped change; a value of 0 counts as
    /// a heal and shows heal text.
    /// </summary>
    public int OnHealthChange(int value, Color32 color)
    {
        OnHealthChange(value);
        if (value < 0)
        {
            if (BattleUnit != null) BattleUnit.CreateDamageText(value, color);
        }
        else 
        {
            if(BattleUnit != null) BattleUnit?.CreateHealText(value);
        }
        return currentHP;
    }
    /// <summary>
    /// Only changes of zero or less create a text, typed by weapon; positive changes just update
    /// health.
    /// </summary>
    public virtual int OnHealthChange(int value, WeaponType type)
    {
        OnHealthChange(value);
        if(value <= 0)
        {
            BattleUnit.CreateDamageText(value, type);
        }
        return currentHP;
    }
    /// <summary>
    /// Applies the clamped change but shows the full requested amount as heal text.
    /// </summary>
    public void Heal(int value)
    {
        OnHealthChange(value);
        BattleUnit?.CreateHealText(value);
    }
    #endregion
    /// <summary>
    /// Hit count and delay are read once at the start. The coroutine runs on BattleHandler because
    /// Unit is a plain class and cannot start coroutines itself.
    /// </summary>
    public void Attack(Action onAttack, Action onAttackComplete, Unit target, WeaponRuntime weapon)
    {
        int hitCount = weapon.GetHitCount();
        float delay = weapon.GetHitDelay();
        Singleton<BattleHandler>.Instance.StartCoroutine(
            AttackCoroutine(onAttack, onAttackComplete, target, weapon, hitCount, delay)
        );
    }

    private System.Collections.IEnumerator AttackCoroutine(
        Action onAttack,
        Action onAttackComplete,
        Unit target,
        WeaponRuntime weapon,
        int hitCount,
        float delay)
    {
        // Either side dying stops the remaining hits, but onAttackComplete still runs after the
        // loop.
        for (int i = 0; i < hitCount; i++)
        {
            if (IsDead || target.IsDead)
                break;

            bool hitFinished = false;

            // The first callback runs at the moment of the hit. The caller's onAttack runs first,
            // then the weapon applies damage, then the OnAttack event fires, so listeners see the
            // damage already dealt.
            BattleUnit.Attack(
                // onAttackLocal
                () =>
                {
                    onAttack?.Invoke();
                    lastDeadledDamage = weapon.Attack(this, target);
                    OnAttack?.Invoke(this, target);
                },
                // onCompleteLocal
                () =>
                {
                    hitFinished = true;
                },
                target,
                weapon
            );

            
            // The next hit waits for the attack animation to report completion (or the battle
            // unit to be gone when the battle closes), then for the weapon's hit delay.
            yield return new WaitUntil(() => hitFinished || BattleUnit == null);

            
            // The delay also follows the last hit, before onAttackComplete runs.
            yield return new WaitForSeconds(delay);
        }

        onAttackComplete?.Invoke();
    }
    /// <summary>
    /// Listeners adjust damage first. Flat defence is then reduced by ArmorIgnore down to at least
    /// 0 and subtracted, the percent defence scales the rest, and the result is truncated. For
    /// example, damage 20, PhysicalDefence 5, ArmorIgnore 2 and 25% give (20-3)*0.75 = 12.75, which
    /// becomes 12; adding ArmorIgnoreDamage 3 gives 15. Returns true when health ends at 0.
    /// </summary>
    public bool TakeDamage(int damage, int ArmorIgnore, int ArmorIgnoreDamage, WeaponType weaponType, Unit unitDoingAttack)
    {
        if (OnDamageTaken != null && unitDoingAttack != null) OnDamageTaken(unitDoingAttack, this, ref damage);
        Singleton<SoundsManager>.Instance.PlaySoundClip(hurtAudioClip);
        int finalDamage = 0;
        if (weaponType == WeaponType.Physical)
        {
            int effectiveDefence = PhysicalDefence - ArmorIgnore;
            if (effectiveDefence < 0) effectiveDefence = 0;
            finalDamage = (int)((damage - effectiveDefence) * (1 - PhysicalDefencePercent / 100f));
        }

        else if (weaponType == WeaponType.Magic)
        {
            int effectiveDefence = MagicalDefence - ArmorIgnore;
            if (effectiveDefence < 0) effectiveDefence = 0;
            finalDamage = (int)((damage  - effectiveDefence) * (1 - MagicalDefencePercent / 100f));
        }
        // The clamp comes before ArmorIgnoreDamage is added, so the flat extra damage always
        // applies even when defence absorbs everything. For a weapon type other than these two,
        // that flat amount is the only damage.
        if (finalDamage < 0)
            finalDamage = 0;

        finalDamage += ArmorIgnoreDamage;
        currentHP = OnHealthChange(-finalDamage, weaponType);
        if (currentHP <= 0) return true;
        return false;
    }
    /// <summary>
    /// As in the overload above, listeners may change damage through ref before health changes.
    /// </summary>
    public int TakeDamage(int damage, WeaponType weaponType, Unit unitDoingAttack)
    {
        // Skips all defence and returns the damage after listener changes, not the health lost
        // after clamping.
        Singleton<SoundsManager>.Instance.PlaySoundClip(hurtAudioClip);
        if (OnDamageTaken != null && unitDoingAttack != null) OnDamageTaken(unitDoingAttack, this, ref damage);
        currentHP = OnHealthChange(-damage, weaponType);
        return damage;
    }
    #endregion
    #region Effects
    /// <summary>
    /// Effects are matched by EffectName, not by instance.
    /// </summary>
    public bool IsEffectOnUnit(UnitEffect effect)
    {
        foreach (UnitEffect unitEffect in UnitActivedEffects)
        {
            if (unitEffect.EffectName == effect.EffectName) return true;
        }
        return false;
    }
    /// <summary>
    /// A one-time effect is activated immediately and never stored. A repeated lasting effect keeps
    /// the existing instance and raises its duration to the longer of the two, dropping the new
    /// instance. onEffectAdd still fires with the passed effect in every case.
    /// </summary>
    public void AddEffect(UnitEffect effect)
    {
        if(effect.OneTimeUse)
        {
            ActivateEffect(effect);
        }
        else
        {
            if (IsEffectOnUnit(effect))
            {
                foreach (UnitEffect activeEffect in UnitActivedEffects)
                {
                    if (activeEffect.EffectName == effect.EffectName && activeEffect.Duratation < effect.Duratation)
                    {
                        activeEffect.Duratation = effect.Duratation;
                    }
                }
            }
            else
                UnitActivedEffects.Add(effect);
        }
        onEffectAdd?.Invoke(effect, this);
        Singleton<BattleHandler>.Instance.ui.UpdateHUDInformation(this);
    }
    /// <summary>
    /// Removes by list index and refreshes the HUD; OnEffectEnd is not called here.
    /// </summary>
    public void RemoveEffect(int id)
    {
        UnitActivedEffects.RemoveAt(id);
        Singleton<BattleHandler>.Instance.ui.UpdateHUDInformation(this);
    }
    public void RemoveEffect(string EffectName)
    {
        // Walking from the end keeps the remaining indexes valid while matching entries are
        // removed.
        for(int i = UnitActivedEffects.Count - 1; i >= 0; i--) 
        {
            if(UnitActivedEffects[i].EffectName == EffectName)
            {
                RemoveEffect(i);
            }
        }
    }
    private void ActivateEffect(UnitEffect effect)
    {
        effect.ActivateEffect(this);
    }
    /// <summary>
    /// Going backwards keeps the loop valid if an effect removes itself from the list while
    /// activating.
    /// </summary>
    public void ActivateEffects()
    {
        for (int i = UnitActivedEffects.Count - 1; i >= 0; i--)
        {
            ActivateEffect(UnitActivedEffects[i]);
        }
    }
    /// <summary>
    /// Changes only the base fields, so the unitStats bonus on top stays as it is. A MaxHealth
    /// change does not clamp currentHP. Only the four stats that size the point pools raise
    /// OnActionPointsChanged.
    /// </summary>
    public void ChangeEffectStats(StatToChange type, bool IsAdd, int value)
    {
        bool TriggerActionPoints = false;
        switch (type)
        {
            case StatToChange.MaxHealth:
                maxHP += IsAdd?value:-value;
                break;

            case StatToChange.MagicalDefence:
                magicalDefence += IsAdd?value:-value;
                break;

            case StatToChange.MagicalDefencePercent:
                magicalDefencePercent += IsAdd?value:-value;
                break;

            case StatToChange.PhysicalDefencePercent:
                physicalDefencePercent += IsAdd?value:-value;
                break;

            case StatToChange.PhysicalDefence:
                physicalDefence += IsAdd?value:-value;
                break;

            case StatToChange.Regeneration:
                regeneration += IsAdd?value:-value;
                break;

            case StatToChange.MaxStamina:
                maxStamina += IsAdd?value:-value;
                TriggerActionPoints = true;
                break;

            case StatToChange.MaxAura:
                maxAura += IsAdd?value:-value;
                TriggerActionPoints = true;
                break;

            case StatToChange.Reaction:
                reaction += IsAdd?value:-value;
                TriggerActionPoints = true;
                break;

            case StatToChange.Discernment:
                discernment += IsAdd?value:-value;
                TriggerActionPoints = true;
                break;
        }
        if (TriggerActionPoints)
        {
            OnActionPointsChanged?.Invoke();
        }
    }
    #endregion
    #region Stamina And Aura

    /// <summary>
    /// Updates action points   storage
    /// </summary>
    /// <param name="reaction">Storage Size</param>
    /// <param name="maxStamina">Max action Points</param>
    /// <param name="stamina">Current Action Points</param>
    /// <returns></returns>
    public int[] UpdateAvaiablePoints(int reaction, int maxStamina, ref int stamina)
    {
        if(reaction <= 0)
        {
            return new int[0];
        }
        int[] newAvaiablePoints = new int[reaction];
        int staminaRemain = maxStamina % reaction;

        stamina = maxStamina;
        for (int i = 0; i < newAvaiablePoints.Length; i++)
        {
            newAvaiablePoints[i] = maxStamina / reaction;
            if (staminaRemain > 0)
            {
                newAvaiablePoints[i]++;
                staminaRemain--;
            }
        }

        return newAvaiablePoints;
    }
    /// <summary>
    /// Adds up the slots from the start. At the first slot where the sum reaches Points, that slot
    /// and all earlier ones are zeroed, and exactly Points is taken from stamina. With 4,3,3 and
    /// cost 5 the pool becomes 0,0,3 and stamina goes from 10 to 5. If the slots never reach the
    /// cost, nothing changes and the call returns false. A cost of 0 still empties the first slot.
    /// </summary>
    public bool SpendPoints(int Points, ref int[] AvaiableUnitPoints, ref int stamina)
    {
        if (stamina < Points)
            return false;
        int pointsSum = 0;
        for (int i = 0;  i < AvaiableUnitPoints.Length; i++)
        {
            pointsSum += AvaiableUnitPoints[i];
            if (pointsSum >= Points)
            {
                for (int j = 0; j <= i; j++)
                {
                    AvaiableUnitPoints[j] = 0;
                }
                stamina -= Points;
                return true;
            }
        }
        return  false;
    }
    /// <summary>
    /// Runs the same test on a copy with a by-value stamina, so the caller's pool and stamina are
    /// left unchanged; it only reports whether spending would succeed.
    /// </summary>
    public bool SpendPoints(int Points, int[] AvaiableUnitPoints, int stamina)
    {
        if (stamina < Points)
            return false;

        int[] tempArray = new int[AvaiableUnitPoints.Length];
        Array.Copy(AvaiableUnitPoints, tempArray, AvaiableUnitPoints.Length);

        int pointsSum = 0;
        for (int i = 0; i < tempArray.Length; i++)
        {
            pointsSum += tempArray[i];
            if (pointsSum >= Points)
            {
                for (int j = 0; j <= i; j++)
                {
                    tempArray[j] = 0;
                }
                stamina -= Points;
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Refills both pools and resets stamina and aura to their current maximums; SetUnitTurn calls
    /// this every turn.
    /// </summary>
    public void UpdateAvaiablePoints()
    {
        AvaiableUnitPoints = UpdateAvaiablePoints(Reaction, MaxStamina, ref stamina);
        AvaiableUnitManaPoints = UpdateAvaiablePoints(Discernment, MaxAura, ref aura);
    }
    /// <summary>
    /// Pays in the currency of the equipped weapon's type.
    /// </summary>
    public bool SpendUnitPoints(int points)
    {
        WeaponType weaponType = UnitEquipment.UnitWeapon.Data.WeaponType;
        return SpendUnitPoints(points, weaponType);
    }
    /// <summary>
    /// Any weapon type other than Physical or Magic cannot pay and returns false.
    /// </summary>
    public bool SpendUnitPoints(int points, WeaponType type)
    {
        switch (type)
        {
            case WeaponType.Physical:
                return SpendPoints(points, ref AvaiableUnitPoints, ref stamina);

            case WeaponType.Magic:
                return SpendPoints(points, ref AvaiableUnitManaPoints, ref aura);
            default:
                return false;
        }
    }
    /// <summary>
    /// Swapping always costs one physical point.
    /// </summary>
    public bool SpendStaminaForSwapWeapon()
    {
        return SpendPoints(1, ref AvaiableUnitPoints, ref stamina);
    }
    /// <summary>
    /// A successful call really spends the weapon's PointsCost from the pool, rather than only
    /// checking it.
    /// </summary>
    public virtual bool IsPointsCanSpend()
    {
        switch (UnitEquipment.UnitWeapon.Data.WeaponType)
        {
            case WeaponType.Physical:
                if (SpendUnitPoints(UnitEquipment.UnitWeapon.Data.PointsCost)) 
                    return true;
                break;
            case WeaponType.Magic:
                if (SpendUnitPoints(UnitEquipment.UnitWeapon.Data.PointsCost))
                    return true;
                break;
        }
        return false;
    }

    public virtual WeaponRuntime SwapWeapon(ItemRuntime weapon)
    {
        WeaponRuntime newRuntime = UnitEquipment.EquipWeapon(weapon, this);
        Singleton<BattleHandler>.Instance.ui.UpdateHUDInformation(this);

        return newRuntime;
    }
    
    /// <summary>
    /// Builds fresh full pools from local copies and tests GetAttackCost against them, so it checks
    /// whether the cost fits a full turn's pool. No unit state changes.
    /// </summary>
    public virtual bool CanAttack()
    {
        int stamina = Stamina;
        int aura = Aura;
        int[] physicalPoints = UpdateAvaiablePoints(Reaction, MaxStamina, ref stamina);
        int[] magicalPoints = UpdateAvaiablePoints(Discernment, MaxAura, ref aura);
        bool canPay = false;
        switch (UnitEquipment.UnitWeapon.Data.WeaponType)
        {
            case WeaponType.Physical:
                canPay = SpendPoints(UnitEquipment.UnitWeapon.GetAttackCost(), ref physicalPoints, ref stamina);
                break;
            case WeaponType.Magic:
                canPay = SpendPoints(UnitEquipment.UnitWeapon.GetAttackCost(), ref magicalPoints, ref aura);
                break;
        }
        return canPay;
    }
    #endregion
    #region Unit Events
    /// <summary>
    /// Reset's Unit effects
    /// </summary>
    public void ResetUnitBattleProperties()
    {
        for (int i = UnitActivedEffects.Count - 1; i >= 0; i--)
        {
            UnitActivedEffects[i].OnEffectEnd(this);
        }
    }
    /// <summary>
    /// Turn listeners run first, then effects such as damage over time, then the HUD update, then
    /// the pools are refilled. Returns true if the effects left the unit at 0 HP.
    /// </summary>
    public bool SetUnitTurn()
    {
        if (onUnitTurn != null) onUnitTurn(this);
        ActivateEffects();
        Singleton<BattleHandler>.Instance.ui.UpdateHUDInformation(this);
        UpdateAvaiablePoints();
        if (currentHP <= 0) return true;
        return false;
    }

    public virtual void EndUnitTurn()
    {
        
    }

    public virtual void SetupUnit()
    {
        
    }

    /// <summary>
    /// Add exp to unit
    /// </summary>
    /// <param name="exp">Amount of experience</param>
    public void AddExp(int exp)
    {
        unitExp += exp;
        // Levels up as many times as the exp covers.
        while (unitExp >= unitRequiredExp)
        {
            UpLevel();
        }
    }
    /// <summary>
    /// The required experience is recomputed from the new level. From level 0, leveling costs 50
    /// exp and the next requirement becomes 50*1.2+25 = 85. At level 2 it becomes 50*1.44+50 = 122.
    /// </summary>
    protected virtual int UpLevel()
    {
        unitLevel++;
        unitUpgrade.UpgradePoints++;

        unitExp -= unitRequiredExp;
        unitRequiredExp = (int)(50 * Mathf.Pow(1.2f, unitLevel) + 25*unitLevel);
        return unitLevel;
    }
    /// <summary>
    /// OnUnitDead listeners run before the behaviors are detached. BattleHandler.OnUnitDead is only
    /// called once the battle unit's death animation reports back through its listener.
    /// </summary>
    protected virtual void UnitDead()
    {
        OnUnitDead?.Invoke();
        DetachBehavior();
        if (IsDead)
        {
            BattleUnit.StartUnitDead();
            Singleton<GameEventsManager>.Instance.battleEvents.UnitKill(this);
            BattleUnit.OnUnitDeadAddListener(() => { Singleton<BattleHandler>.Instance.OnUnitDead(this); });
        }
    }
    protected void DetachBehavior()
    {
        if (behaviors == null) return;
        foreach (var b in behaviors)
            b?.Detach();
    }
    #endregion
    public int GetLastDeadledDamage()
    {
        return lastDeadledDamage;
    }
    /// <summary>
    /// Removes the old item's bonuses, then adds the new one's, all on the base fields. currentHP
    /// moves by the same HP as maxHP: swapping a +10 item for a +15 item raises both by 5. No
    /// clamp, death check or event happens here.
    /// </summary>
    public void OnArmorChange(ArmorItemSO newItem, ArmorItemSO oldItem)
    {
        if(oldItem != null)
        {
            maxHP -= oldItem.HP;
            currentHP -= oldItem.HP;


            physicalDefence -= oldItem.physicalDefence;
            magicalDefence -= oldItem.magicalDefence;

            maxAura -= oldItem.Aura;
            maxStamina -= oldItem.stamina;

            reaction -= oldItem.reaction;
            discernment -= oldItem.discernment;

            magicalDefencePercent -= oldItem.magicalDefencePercent;
            physicalDefencePercent -= oldItem.physicalDefencePercent;
        }

        if (newItem != null)
        {
            maxHP += newItem.HP;
            currentHP += newItem.HP;

            physicalDefence += newItem.physicalDefence;
            magicalDefence += newItem.magicalDefence;

            maxAura += newItem.Aura;
            maxStamina += newItem.stamina;

            reaction += newItem.reaction;
            discernment += newItem.discernment;

            magicalDefencePercent += newItem.magicalDefencePercent;
            physicalDefencePercent += newItem.physicalDefencePercent;
        }
    }
}
