// Unit stats that effects and upgrades change. Health is the per-turn heal or damage tick.
public enum StatToChange
{
    Health,
    MaxHealth,
    MaxStamina,
    MaxAura,
    Reaction,
    Discernment,
    Regeneration,
    PhysicalDefence,
    PhysicalDefencePercent,
    MagicalDefence,
    MagicalDefencePercent
}
