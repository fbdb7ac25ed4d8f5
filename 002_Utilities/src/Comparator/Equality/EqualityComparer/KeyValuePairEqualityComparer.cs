using System.Collections;

// ReSharper disable StringCompareTo
#pragma warning disable CA1416

namespace Utilities.Comparator.Equality.EqualityComparer;

/// <summary>
/// Compares two key-value pairs, implements <see cref="IEqualityComparer"/>.
/// </summary>
public class KeyValuePairEqualityComparer : IEqualityComparer
{
    private readonly IEqualityComparer underlyingComparer;

    /// <summary>
    /// Initializes a new instance with a specified underlying comparer.
    /// </summary>
    /// <param name="underlyingComparer">The comparer to use when comparing keys and values of two key-value pairs.</param>
    public KeyValuePairEqualityComparer(IEqualityComparer underlyingComparer) => this.underlyingComparer = underlyingComparer;

    /// <inheritdoc />
    public new bool Equals(object? x, object? y)
    {
        var (xKey, xValue) = Deconstruct(x);
        var (yKey, yValue) = Deconstruct(y);
        // Both key and value must be equal; the key is checked first and short-circuits.
        return underlyingComparer.Equals(xKey, yKey) && underlyingComparer.Equals(xValue, yValue);
    }

    /// <inheritdoc />
    public int GetHashCode(object? obj)
    {
        var (key, value) = Deconstruct(obj);
        // The key and value are each hashed by the underlying comparer, as Equals compares them.
        return EqualsHelper.GetHashCodeTuple((key, value), underlyingComparer);
    }

    private static (object? Key, object? Value) Deconstruct(object? pair)
    {
        // Both arguments must be non-null; a null pair throws here.
        var type = pair!.GetType();
        var key = type.GetProperty("Key")?.GetValue(pair);
        var value = type.GetProperty("Value")?.GetValue(pair);
        return (key, value);
    }
}
