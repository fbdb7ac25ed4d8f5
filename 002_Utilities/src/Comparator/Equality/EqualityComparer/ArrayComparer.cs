namespace Utilities.Comparator.Equality.EqualityComparer;

/// <summary>
/// Compares arrays
/// </summary>
public class ArrayComparer<T> : IEqualityComparer<T[]>
{
    /// <summary>
    /// Instances come only from Create.
    /// </summary>
    private ArrayComparer()
    {
    }

    /// <summary>
    /// Creates the comparer
    /// </summary>
    public static ArrayComparer<T> Create() => new ArrayComparer<T>();

    /// <inheritdoc />
    public bool Equals(T[]? t1, T[]? t2) => EqualsHelper.Create().Compare(t1, t2).Result;

    /// <inheritdoc />
    public int GetHashCode(T[] obj) => EqualsHelper.GetHashCode(obj);
}
