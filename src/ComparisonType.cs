/// <summary>
/// Chooses the comparison operator to apply between two values.
/// </summary>
public enum ComparisonType
{
    Equal,
    LessThan,
    LessOrEqual,
    GreaterThan,
    GreaterOrEqual
}
