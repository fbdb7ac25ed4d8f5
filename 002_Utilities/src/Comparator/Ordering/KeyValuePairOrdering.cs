using System.Collections;

namespace Utilities.Comparator.Ordering;

/// <summary>
/// Performs a lexicographical comparison of two key-value pairs.
/// </summary>
public class KeyValuePairOrdering : IComparer
{
    private readonly IComparer underlyingComparer;

    /// <summary>
    /// Initializes a new instance with a specified underlying comparer.
    /// </summary>
    /// <param name="underlyingComparer">The comparer to use when comparing keys and values of two key-value pairs.</param>
    public KeyValuePairOrdering(IComparer underlyingComparer) => this.underlyingComparer = underlyingComparer;

    /// <inheritdoc />
    public int Compare(object? x, object? y)
    {
        // Keys decide the order; values only break ties.
        var (xKey, xValue) = Deconstruct(x);
        var (yKey, yValue) = Deconstruct(y);
        var cmp = underlyingComparer.Compare(xKey, yKey);
        return cmp != 0 ? cmp : underlyingComparer.Compare(xValue, yValue);
    }

    private static (object? Key, object? Value) Deconstruct(object? pair)
    {
        // Both arguments must be non-null; a null pair throws here.
        var type = pair!.GetType();
        // Read by reflection so any KeyValuePair<,> instantiation works; a type without Key or
        // Value yields null for that part.
        var key = type.GetProperty("Key")?.GetValue(pair);
        var value = type.GetProperty("Value")?.GetValue(pair);
        return (key, value);
    }
}
