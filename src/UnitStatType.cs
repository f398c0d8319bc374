// Upgrade stats a dialogue condition can compare (the spelling Discrisment is kept).
public enum UnitStatType
{
    MaxStamina,
    Reaction,
    Discrisment,
    MaxAura
}
