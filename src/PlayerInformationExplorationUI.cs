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

    private void OnEnable()
    {
        GameEventsManager.Instance.playerEvents.onPlayerHealthChange += OnPlayerHealthChange;
        GameEventsManager.Instance.playerEvents.onPlayerLevelChange += OnPlayerLevelChange;
        UpdateHUD();
    }

    // The player's party may be built only after this object was enabled.
    private void Start()
    {
        UpdateHUD();
    }

    private void OnDisable()
    {
        GameEventsManager.Instance.playerEvents.onPlayerHealthChange -= OnPlayerHealthChange;
        GameEventsManager.Instance.playerEvents.onPlayerLevelChange -= OnPlayerLevelChange;
    }

    private void OnPlayerHealthChange(int health)
    {
        UpdateHUD();
    }

    private void OnPlayerLevelChange(int level)
    {
        UpdateHUD();
    }

    // Shows the player unit's level and "HP:current/max"; nothing before the player's party exists.
    public void UpdateHUD()
    {
        Player player = Player.Instance;
        if (player == null || player.AllyParty.AllUnits.Count == 0)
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
