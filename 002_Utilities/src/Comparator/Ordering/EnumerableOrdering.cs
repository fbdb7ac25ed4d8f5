using System.Collections;
using System.Runtime.CompilerServices;
using Utilities.Common;

namespace Utilities.Comparator.Ordering;

/// <summary>
/// Performs a lexicographical comparison of two <see cref="IEnumerable"/> of <see cref="object"/>s.
/// </summary>
public class EnumerableOrdering : IComparer,
                                  IComparer<IEnumerable>
{
    /// <summary>
    /// Default instance.
    /// </summary>
    public static readonly EnumerableOrdering Default = new(null!);

    private readonly IComparer underlyingComparer;

    /// <summary>
    /// Initializes a new instance with a specified underlying comparer.
    /// </summary>
    /// <param name="underlyingComparer">The comparer to use when comparing two elements of the <see cref="IEnumerable"/>s.</param>
    public EnumerableOrdering(IComparer underlyingComparer) => this.underlyingComparer = underlyingComparer;

    /// <inheritdoc />
    public int Compare(IEnumerable? x, IEnumerable? y)
    {
        // Shorter collections order first regardless of content; for example [9] precedes [1, 2].
        // Plain enumerables without a count go straight to element order.
        if (x is ICollection collection1 && y is ICollection collection2)
        {
            var cmp = collection1.Count.CompareTo(collection2.Count);
            if (cmp != 0)
                return cmp;
        }

        // Element-wise comparison is only reached when counts match or are unknown.
        return OrderingHelper.OrderEnumerable(x, y, underlyingComparer);
    }

    /// <inheritdoc />
    public int Compare(object? x, object? y) => Compare((IEnumerable?) x, (IEnumerable?) y);
}

/// <inheritdoc />
public class EnumerableOrdering<T> : IComparer<IEnumerable<T>>
{
    /// <summary>
    /// Default instance.
    /// </summary>
    public static readonly EnumerableOrdering<T> Default = new(null!);

    private readonly IComparer<T> underlyingComparer;

    /// <summary>
    /// Initializes a new instance with a specified underlying comparer.
    /// </summary>
    /// <param name="underlyingComparer">The comparer to use when comparing two elements of the <see cref="IEnumerable{T}"/>s.</param>
    public EnumerableOrdering(IComparer<T> underlyingComparer) => this.underlyingComparer = underlyingComparer;

    /// <inheritdoc />
    public int Compare(IEnumerable<T>? x, IEnumerable<T>? y)
    {
        // Count is checked through the non-generic ICollection, so generic-only collections skip
        // this shortcut.
        if (x is ICollection collection1 && y is ICollection collection2)
        {
            var cmp = collection1.Count.CompareTo(collection2.Count);
            if (cmp != 0)
                return cmp;
        }

        return OrderingHelper.OrderEnumerable(x, y, underlyingComparer);
    }
}
