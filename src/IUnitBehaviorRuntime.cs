// Attached when a unit takes its data, detached when it dies.
public interface IUnitBehaviorRuntime
{
    void Attach(Unit unit);
    void Detach();
}
