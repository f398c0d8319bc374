/// <summary>
/// Extends the base unit so each health or level change computed by the base is broadcast on the
/// global player events, and copies required experience from unit data.
/// </summary>
public class PlayerUnit : Unit
{
    public override void ChangeUnitSettings(UnitData data)
    {
        base.ChangeUnitSettings(data);
        unitRequiredExp = data.UnitRequireExp;
    }

    public override int OnHealthChange(int value)
    {
        int result = base.OnHealthChange(value);
        // Listeners receive the base method's returned value, not the incoming change amount.
        Singleton<GameEventsManager>.Instance.playerEvents.PlayerHealthChange(result);
        return result;
    }

    protected override int UpLevel()
    {
        int result = base.UpLevel();
        Singleton<GameEventsManager>.Instance.playerEvents.PlayerLevelChange(result);
        return result;
    }

    public PlayerUnit GetPlayerUnit()
    {
        return this;
    }
}
