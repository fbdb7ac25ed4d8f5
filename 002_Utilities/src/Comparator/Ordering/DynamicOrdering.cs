using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Utilities.Comparator.Ordering;

/// <summary>
/// Dynamically chooses the appropriate comparison methodology based on the runtime type of the instances passed to <see cref="Compare(object,object)"/>.
/// You can pass the additional comparers to support the custom dynamic comparison.
/// </summary>
public class DynamicOrdering : IComparer
{
    /// <summary>
    /// Default instance.
    /// </summary>
    public static readonly IComparer Default = new DynamicOrdering(null);

    /// <summary>
    /// Dictionary of custom comparers.
    /// </summary>
    private readonly Dictionary<Type, IComparer> custom;

    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicOrdering"/> class.
    /// </summary>
    /// <param name="underlyingComparer">The key comparer</param>
    public DynamicOrdering([AllowNull] IComparer underlyingComparer)
    {
        // With no comparer given, elements are compared recursively by this same dynamic ordering,
        // so nested arrays and tuples are handled.
        underlyingComparer ??= this;
        var enumerableOrdering = new EnumerableOrdering(underlyingComparer);
        var keyValuePairOrdering = new KeyValuePairOrdering(underlyingComparer);
        var valueTupleOrdering = new ValueTupleOrdering(underlyingComparer);

        // Enumerable
        custom = new Dictionary<Type, IComparer>
                 {
                         {typeof(Array), enumerableOrdering},
                         {typeof(List<>), enumerableOrdering},
                         {typeof(ImmutableArray<>), enumerableOrdering},

                         // KeyValuePair
                         {typeof(KeyValuePair<,>), keyValuePairOrdering},

                         // Dictionary
                         {typeof(Dictionary<,>), enumerableOrdering},
                         {typeof(SortedDictionary<,>), enumerableOrdering},
                         {typeof(ConcurrentDictionary<,>), enumerableOrdering},

                         // ValueTuple
                         {typeof(ITuple), valueTupleOrdering},
                 };
    }

    /// <inheritdoc />
    public int Compare(object? x, object? y)
    {
        // Reference check first; it also makes two nulls compare equal.
        if (x == y)
            return 0;

        // Null sorts before any non-null value.
        if (x is null)
            return -1;

        if (y is null)
            return 1;

        var type = x.GetType();
        // Instances of different runtime types skip the custom comparers and fall back to
        // IComparable.
        if (type != y.GetType())
            return DoCompare(x, y);

        // Arrays have no generic definition, so they are looked up under the Array key explicitly.
        if (x is Array)
            return custom[typeof(Array)].Compare(x, y);

        // Tuples are an interface, not a generic definition, so they are looked up under the
        // ITuple key explicitly.
        if (x is ITuple)
            return custom[typeof(ITuple)].Compare(x, y);

        if (type.IsGenericType)
        {
            var genericTypeDefinition = type.GetGenericTypeDefinition();
            // Lookup is by open generic definition, so List<int> and List<string> share one
            // comparer.
            if (custom.TryGetValue(genericTypeDefinition, out var comparer))
                return comparer.Compare(x, y);
        }
        else
        {
            if (custom.TryGetValue(type, out var comparer))
                return comparer.Compare(x, y);
        }

        return DoCompare(x, y);
    }

    /// <summary>
    /// Performs the comparison
    /// </summary>
    /// <param name="x">Left parameter</param>
    /// <param name="y">Right parameter</param>
    /// <returns>Comparison result</returns>
    /// <exception cref="InvalidOperationException"></exception>
    private static int DoCompare(object x, object? y)
    {
        // If only y is comparable, the sign is flipped so the result still reads from x's side.
        if (x is IComparable comparable1)
            return comparable1.CompareTo(y);

        if (y is IComparable comparable2)
            return -comparable2.CompareTo(x);

        // Neither side implements IComparable, so no order can be derived.
        throw new InvalidOperationException("Failed to compare two elements.");
    }
}
