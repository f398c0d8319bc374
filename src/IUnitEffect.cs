// Makes the runtime effect for the unit it is put on.
public interface IUnitEffect
{
    UnitEffect GetEffect(Unit UnitAppliedEffect, Unit UnitInEffect);
}
