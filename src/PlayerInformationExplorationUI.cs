using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exploration HUD: the player unit's level and health, refreshed by the player events.
/// </summary>
public class PlayerInformationExplorationUI : Singleton<PlayerInformationExplorationUI>
{
    [SerializeField] private TextMeshProUGUI levelText;
    [SerializeField] private TextMeshProUGUI healthText;
    [SerializeField] private Slider healthSlider;

    private bool subscribed;

    private void OnEnable()
    {
        Subscribe();
        UpdateHUD();
    }

    private void Start()
    {
        // GameEventsManager or the player may come up after this object was enabled.
        Subscribe();
        UpdateHUD();
    }

    private void OnDisable()
    {
        if (subscribed && GameEventsManager.Instance != null)
        {
            GameEventsManager.Instance.playerEvents.onPlayerHealthChange -= OnPlayerHealthChange;
            GameEventsManager.Instance.playerEvents.onPlayerLevelChange -= OnPlayerLevelChange;
        }
        subscribed = false;
    }

    private void Subscribe()
    {
        if (subscribed || GameEventsManager.Instance == null)
        {
            return;
        }

        GameEventsManager.Instance.playerEvents.onPlayerHealthChange += OnPlayerHealthChange;
        GameEventsManager.Instance.playerEvents.onPlayerLevelChange += OnPlayerLevelChange;
        subscribed = true;
    }

    private void OnPlayerHealthChange(int health)
    {
        UpdateHUD();
    }

    private void OnPlayerLevelChange(int level)
    {
        UpdateHUD();
    }

    /// <summary>
    /// Shows the player unit's level and "HP:current/max"; does nothing while there is no player.
    /// </summary>
    public void UpdateHUD()
    {
        Player player = Player.Instance;
        if (player == null || player.AllyParty == null || player.AllyParty.AllUnits == null || player.AllyParty.AllUnits.Count == 0)
        {
            return;
        }

        Unit unit = player.AllyParty.PlayerUnit;

        if (levelText != null)
        {
            levelText.text = unit.UnitLevel.ToString();
        }
        if (healthText != null)
        {
            healthText.text = "HP:" + unit.CurrentHP.ToString() + "/" + unit.MaxHP.ToString();
        }
        if (healthSlider != null)
        {
            healthSlider.maxValue = unit.MaxHP;
            healthSlider.value = unit.CurrentHP;
        }
    }
}
