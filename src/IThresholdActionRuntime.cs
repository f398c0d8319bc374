// Runs once on the unit whose threshold was reached.
public interface IThresholdActionRuntime
{
    void Execute(Unit unit);
}
