using System.Collections;
using System.Runtime.CompilerServices;
using Utilities.Common;

namespace Utilities.Comparator.Ordering;

/// <summary>
/// Performs a lexicographical comparison of any two <see cref="ITuple"/>s (<see cref="ValueTuple"/>s belong to this category).
/// </summary>
public class ValueTupleOrdering : IComparer,
                                  IComparer<ITuple>
{
    /// <summary>
    /// Applied to each tuple element in turn.
    /// </summary>
    private readonly IComparer underlyingComparer;

    /// <summary>
    /// Initializes a new instance with a specified underlying comparer.
    /// </summary>
    /// <param name="underlyingComparer">The comparer to use when comparing two elements of the tuples.</param>
    public ValueTupleOrdering(IComparer underlyingComparer) => this.underlyingComparer = underlyingComparer;

    /// <inheritdoc />
    public int Compare(ITuple? x, ITuple? y) => OrderingHelper.Order(x, y, underlyingComparer);

    /// <inheritdoc />
    public int Compare(object? x, object? y) => Compare((ITuple?) x, (ITuple?) y);
}
