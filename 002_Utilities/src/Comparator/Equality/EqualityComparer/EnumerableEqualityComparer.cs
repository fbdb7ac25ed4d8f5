using System.Collections;

namespace Utilities.Comparator.Equality.EqualityComparer;

/// <summary>
/// Compares two <see cref="IEnumerable"/>, implements <see cref="IEqualityComparer"/>.
/// </summary>
public class EnumerableEqualityComparer : IEqualityComparer,
                                          IEqualityComparer<IEnumerable>
{
    private readonly IEqualityComparer underlyingComparer;

    /// <summary>
    /// Initializes a new instance with a specified underlying comparer.
    /// </summary>
    /// <param name="underlyingComparer">The comparer to use when comparing two elements of the <see cref="IEnumerable"/>s.</param>
    public EnumerableEqualityComparer(IEqualityComparer underlyingComparer) => this.underlyingComparer = underlyingComparer;

    /// <inheritdoc />
    public bool Equals(IEnumerable? x, IEnumerable? y)
    {
        // Indexed comparison is preferred when both sides are lists; otherwise counts are checked
        // before enumerating.
        if (x is IList list1 && y is IList list2)
            return EqualsHelper.EqualList(list1, list2, underlyingComparer);
        if (x is ICollection collection1 && y is ICollection collection2)
            return EqualsHelper.EqualCollection(collection1, collection2, underlyingComparer);
        // Dictionaries enumerate in their own order, so two dictionaries with equal contents may
        // still differ here.
        return EqualsHelper.EqualEnumerable(x, y, underlyingComparer);
    }

    /// <inheritdoc />
    public new bool Equals(object? x, object? y) => Equals((IEnumerable?) x, (IEnumerable?) y);

    /// <inheritdoc />
    public int GetHashCode(IEnumerable? enumerable) => EqualsHelper.GetHashCodeEnumerable(enumerable, underlyingComparer);

    /// <inheritdoc />
    public int GetHashCode(object? obj) => GetHashCode((IEnumerable?) obj);
}

/// <inheritdoc />
public class EnumerableEqualityComparer<T, TEnumerable> : IEqualityComparer<TEnumerable> where TEnumerable : IEnumerable<T>
{
    /// <summary>
    /// Default instance.
    /// </summary>
    public static readonly EnumerableEqualityComparer<T, TEnumerable> Default = new(null);

    private readonly IEqualityComparer<T>? underlyingComparer;

    /// <summary>
    /// Initializes a new instance with a specified underlying comparer.
    /// </summary>
    /// <param name="underlyingComparer">The comparer to use when comparing two elements of the <see cref="IEnumerable{T}"/>s.</param>
    public EnumerableEqualityComparer(IEqualityComparer<T>? underlyingComparer = null)
        => this.underlyingComparer = underlyingComparer ?? EqualityComparer<T>.Default;

    /// <inheritdoc />
    public bool Equals(TEnumerable? x, TEnumerable? y)
    {
        // Differing counts are rejected without enumerating.
        if (x is ICollection collection1 && y is ICollection collection2)
        {
            if (collection1.Count != collection2.Count)
                return false;
        }

        return EqualsHelper.EqualEnumerable(x, y, underlyingComparer);
    }

    /// <inheritdoc />
    public int GetHashCode(TEnumerable? enumerable) => EqualsHelper.GetHashCodeEnumerable(enumerable, underlyingComparer);
}
