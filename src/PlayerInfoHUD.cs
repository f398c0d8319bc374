/// <summary>
/// HUD variant for the player that shows name, level, HP text and slider, and effects, without
/// changing the portrait or adding a weapon action cell.
/// </summary>
public class PlayerInfoHUD : UnitInfoHUD
{
    public override void UpdateHUD(Unit unit)
    {
        unitNameEvent.StringReference = unit.UnitNameString;
        unitNameEvent.StringReference.RefreshString();

        unitLVLText.text = unit.UnitLevel.ToString();
        unitHPText.text = "HP:" + unit.CurrentHP.ToString() + "/" + unit.MaxHP.ToString();

        unitHPSlider.maxValue = unit.MaxHP;
        unitHPSlider.value = unit.CurrentHP;

        DrawEffects(unit);
    }
}
