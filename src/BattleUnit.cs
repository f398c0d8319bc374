/*
 * Controls a unit's on-screen body during battle. It fades in on Start and slides forward to
 * attack: it spawns the weapon projectile on the target, waits for the projectile's callback, then
 * slides back. It also spawns damage and heal numbers and plays the hurt, shine and death
 * animations. When the death animation ends, it destroys itself and notifies listeners. The battle
 * UI assigns click and select handlers, which are reset whenever the UI raises
 * onClearBattleUnitsActions. Movement is driven by the state field: Update only moves the object
 * while the state is Slide.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
public class BattleUnit : MonoBehaviour
{
    /// <summary>
    /// Only Slide makes Update move the object. Idle and Busy leave it still.
    /// </summary>
    public BattleUnitState state;

    [SerializeField] private Transform SliderPoint;

    [Header("UI")]
    public Sprite UnitHUDSprite;

    [Header("Animator")]
    [SerializeField] private Animator animator;
    [SerializeField] private SpriteRenderer spriteRenderer;

    [Header("DamageText")]
    [SerializeField] private GameObject DamageTextPrefab;
    [SerializeField] private Color PhysicalDamageColor;
    [SerializeField] private Color MagicDamageColor;
    [SerializeField] private Color HealColor;

    [Header("FX")]
    [SerializeField] private ParticleSystem damageParticle;

    /// <summary>
    /// Target and callback for the current slide. Each SlideToPosition call overwrites both.
    /// </summary>
    private Vector3 slideUnitPosition;
    private Action OnSlideComplete;

    private Transform battleUITransform;
    protected Canvas canvas;

    private UnityEvent OnUnitDead = new UnityEvent();

    private UnityAction OnBattleUnitSelect;
    private UnityAction OnBattleUnitClick;

    /// <summary>
    /// Click handler that ClearClickAction restores after the battle UI clears the actions.
    /// </summary>
    public UnityAction BaseOnBattleUnitClick;
    /// <summary>
    /// When true, the fade-in targets full opacity instead of 0.8.
    /// </summary>
    private bool stopFade;

    protected virtual void Start()
    {
        battleUITransform = GameObject.FindWithTag("BattleUI").transform;
        canvas = transform.GetComponentInChildren<Canvas>();
        UniversalAdditionalCameraData camData = GameCamera.Instance.MainGameCamera.GetUniversalAdditionalCameraData();
        // Renders the unit's canvas with the first camera in the main camera's URP stack, so that
        // stack must not be empty.
        canvas.worldCamera = camData.cameraStack[0];
        StartCoroutine(FadeInCoroutine());
    }
    private void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so a disabled unit keeps no handler on the
        // battle UI.
        BattleHandler.Instance.ui.onClearBattleUnitsActions += ClearClickAction;
    }
    private void OnDisable()
    {
        BattleHandler.Instance.ui.onClearBattleUnitsActions -= ClearClickAction;
    }
    /// <summary>
    /// ReverseSprite true leaves the sprite unflipped. Attack reads the resulting flipX to pick its
    /// slide direction.
    /// </summary>
    public void Init(bool ReverseSprite)
    {
        if (ReverseSprite)
        {
            spriteRenderer.flipX = false;
            return;
        }
        spriteRenderer.flipX = true;
    }

    private void Update()
    {

        switch (state)
        {
            case BattleUnitState.Idle:
            case BattleUnitState.Busy:
                break;
            case BattleUnitState.Slide:
                float slideTargetSpeed = 5f;
                // Moves a fixed fraction of the remaining gap each frame. At 60 fps that is about
                // 5 × 0.0167 ≈ 8%, so the motion eases out.
                transform.position += (slideUnitPosition - transform.position) * slideTargetSpeed * Time.deltaTime;
                float reachedPositionDistance = 0.01f;
                if (Vector3.Distance(transform.position, slideUnitPosition) < reachedPositionDistance)
                {
                    // Snaps to the target, then fires the callback. The callback must leave the
                    // Slide state; otherwise the distance stays under 0.01 and the callback fires
                    // again every frame.
                    transform.position = slideUnitPosition;
                    OnSlideComplete();
                }
                break;
        }
    }

    public void Attack(Action OnAttack, Action OnAttackComplete, Unit AttackedUnit, WeaponRuntime UnitDoingAttackWeapon)
    {

        bool ProjectileFlip = spriteRenderer.flipX;
        if (ProjectileFlip)
        {
            // A flipped sprite steps 3 units to the left; an unflipped one steps 3 units to the
            // right.
            SliderPoint.position = transform.position + new Vector3(-3f, 0f);
        }
        else
        {
            SliderPoint.position = transform.position + new Vector3(3f, 0f);
        }
        Vector3 slideTargetPosition = SliderPoint.position;
        // Captured before sliding so the return slide goes back to the exact start.
        Vector3 startingPosition = transform.position;

        SlideToPosition(slideTargetPosition, delegate
        {
            // Busy stops Update from sliding while the projectile plays.
            state = BattleUnitState.Busy;
            // The projectile is created at the target's position, not at the attacker's.
            GameObject projectileObject = Instantiate(UnitDoingAttackWeapon.Data.ProjectilePrefab, AttackedUnit.BattleUnit.transform.position, Quaternion.identity);
            WeaponProjectile weaponProjectile = projectileObject.GetComponent<WeaponProjectile>();
            projectileObject.GetComponent<SpriteRenderer>().flipX = ProjectileFlip;
            if(UnitDoingAttackWeapon.Data.AttackClip != null)
			{
                SoundsManager.Instance.PlaySoundClip(UnitDoingAttackWeapon.Data.AttackClip);
            }
            // Nothing further happens until the projectile invokes this event. Then the hit is
            // applied, the unit slides back, and only after arriving does it return to Idle and
            // report completion.
            weaponProjectile.SetAttackEvent(delegate
            {
                OnAttack();
                SlideToPosition(startingPosition, delegate
                {
                    state = BattleUnitState.Idle;
                    OnAttackComplete();
                });
            });
        });



    }

    public void OnUnitDeadAddListener(Action onUnitDeadAction)
    {
        // The Action is wrapped in a lambda because UnityEvent takes UnityAction listeners.
        OnUnitDead.AddListener(() => { onUnitDeadAction(); });
    }

    public void StartUnitDead()
    {
        PlayDeadAnimation();
    }

    public void UnitDeadEnd()
    {
        // Unity destroys the object at the end of the frame, so the listeners below still run.
        Destroy(gameObject);
        OnUnitDead?.Invoke();
        
    }
    private void SlideToPosition(Vector3 slideUnitPosition, Action OnSlideComplete)
    {
        this.slideUnitPosition = slideUnitPosition;
        this.OnSlideComplete = OnSlideComplete;
        state = BattleUnitState.Slide;
    }

    private TextMeshProUGUI CreateDamageText(int damage)
    {
        GameObject damageTextObject = Instantiate(DamageTextPrefab, battleUITransform);
        TextMeshProUGUI damageText = damageTextObject.GetComponent<TextMeshProUGUI>();
        damageText.text = damage.ToString();
        damageTextObject.transform.position = transform.position;
        return damageText;
    }

    /// <summary>
    /// Weapon types other than Physical and Magic keep the prefab's own text colour.
    /// </summary>
    public void CreateDamageText(int damage, WeaponType weaponType)
    {
        PlayHurtAnimation();
        TextMeshProUGUI damageText = CreateDamageText(damage);
        switch (weaponType)
        {
            case WeaponType.Physical:
                damageText.color = PhysicalDamageColor;
                break;
            case WeaponType.Magic:
                damageText.color = MagicDamageColor;
                break;
        }
    }

    public void CreateDamageText(int damage, Color32 textColor)
    {
        PlayHurtAnimation();
        TextMeshProUGUI damageText = CreateDamageText(damage);
        damageText.color = textColor;
    }

    public void CreateHealText(int HealPoints)
    {
        // Zero or negative heals show no text and no animation.
        if(HealPoints <= 0)
		{
            return;
		}
        GameObject damageTextObject = Instantiate(DamageTextPrefab, battleUITransform);
        TextMeshProUGUI damageText = damageTextObject.GetComponent<TextMeshProUGUI>();
        damageText.text = "+" + HealPoints.ToString();
        damageTextObject.transform.position = transform.position;
        damageText.color = HealColor;
    }


    public void PlayShineAnim()
    {
        animator.SetTrigger("Shine");
    }

    public void PlayHurtAnimation()
    {
        if (damageParticle != null)
        {
            damageParticle.Play();
        }
        animator.SetTrigger("UnitHurt");
    }

    public void PlayDeadAnimation()
    {
        animator.SetBool("UnitDeadActivate", true);
    }

    public virtual void Select()
    {
        stopFade = true;
        // Selection keeps RGB and sets alpha to 1. Deselection sets alpha back to the 0.8 resting
        // value.
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1f);
    }

    public virtual void Deselect()
    {
        stopFade = false;
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0.8f);

    }

    #region Actions Handling

    public virtual void BattleUnitSelect()
    {
        OnBattleUnitSelect?.Invoke();
    }
    public virtual void BattleUnitClick()
    {
        OnBattleUnitClick?.Invoke();
    }

    public void SetOnBattleUnitSelectAction(UnityAction action)
    {
        OnBattleUnitSelect = action;
    }

    public void SetOnBattleUnitClickAction(UnityAction action)
    {
        OnBattleUnitClick = action;
    }
    /// <summary>
    /// Drops the select handler and returns the click handler to its base.
    /// </summary>
    private void ClearClickAction()
    {
        OnBattleUnitClick = BaseOnBattleUnitClick;
        OnBattleUnitSelect = null;
    }

    #endregion

    #region Coroutines
    /// <summary>
    /// Fades over about one second to 0.8 alpha, or to 1 while selected; the last step sets the
    /// exact value.
    /// </summary>
    IEnumerator FadeInCoroutine()
    {
        // Starts fully transparent while keeping the sprite's RGB.
        Color spriteColor = spriteRenderer.color;
        spriteColor.a = 0f;
        spriteRenderer.color = spriteColor;
        float elapsed = 0f;

        while (elapsed < 1f)
        {
            elapsed += Time.deltaTime;
            float alpha;
            // Read every frame, so selecting mid-fade switches the target. At elapsed 0.5 the
            // alpha is 0.4 when unselected and 0.5 when selected.
            if (stopFade)
			{
                alpha = Mathf.Lerp(0f, 1f, elapsed / 1f);
            }
            else
			{
                alpha = Mathf.Lerp(0f, .8f, elapsed / 1f);

			}
            spriteColor.a = alpha;
            spriteRenderer.color = spriteColor;
            yield return null;
        }

        spriteColor.a = .8f;
        if (stopFade)
		{
            spriteColor.a = 1f;
        }
        spriteRenderer.color = spriteColor;
    }
    #endregion
}
