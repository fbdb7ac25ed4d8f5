using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using Utilities.Precondition;

// ReSharper disable MethodTooLong

namespace Utilities.Comparator.Equality.EqualityComparer;

/// <summary>
/// Dynamically chooses the appropriate comparison methodology based on the runtime type of the instances compared via <see cref="Equals(object,object)"/>.
/// </summary>
public class DynamicEqualityComparer : IEqualityComparer
{
    /// <summary>
    /// Default instance.
    /// </summary>
    public static readonly DynamicEqualityComparer Default = new DynamicEqualityComparer();

    private readonly Dictionary<Type, IEqualityComparer> custom;
    
    /// <summary>
    /// The <see cref="Array"/> comparer.
    /// </summary>
    public EnumerableEqualityComparer EnumerableEqualityComparer { get; }
    
    /// <summary>
    /// The <see cref="KeyValuePair{TKey,TValue}"/> comparer.
    /// </summary>
    public KeyValuePairEqualityComparer KeyValuePairEqualityComparer { get; }
    
    /// <summary>
    /// The <see cref="ITuple"/> comparer.
    /// </summary>
    public ValueTupleEqualityComparer ValueTupleEqualityComparer { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicEqualityComparer"/> class.
    /// </summary>
    /// <param name="underlyingComparer">The key comparer</param>
    public DynamicEqualityComparer(IEqualityComparer? underlyingComparer = null)
    {
        // With no comparer given, elements are compared recursively by this same dynamic comparer.
        underlyingComparer ??= this;
        EnumerableEqualityComparer = new EnumerableEqualityComparer(underlyingComparer);
        KeyValuePairEqualityComparer = new KeyValuePairEqualityComparer(underlyingComparer);
        ValueTupleEqualityComparer = new ValueTupleEqualityComparer(underlyingComparer);

        // Enumerable
        custom = new Dictionary<Type, IEqualityComparer>
                 {
                         {typeof(Array), EnumerableEqualityComparer},
                         {typeof(List<>), EnumerableEqualityComparer},
                         {typeof(ImmutableArray<>), EnumerableEqualityComparer},

                         // KeyValuePair
                         {typeof(KeyValuePair<,>), KeyValuePairEqualityComparer},

                         // Dictionary
                         {typeof(Dictionary<,>), EnumerableEqualityComparer},
                         {typeof(SortedDictionary<,>), EnumerableEqualityComparer},
                         {typeof(ConcurrentDictionary<,>), EnumerableEqualityComparer},

                         // ValueTuple
                         {typeof(ITuple), ValueTupleEqualityComparer},
                 };
    }

    /// <inheritdoc />
    public new bool Equals(object? x, object? y)
    {
        // Reference check first; it also makes two nulls equal.
        if (x == y)
            return true;

        // Values of different runtime types are never equal, even when their contents match.
        if (x is null || y is null || x.GetType() != y.GetType())
            return false;

        // Arrays are looked up under the Array key because they have no generic definition.
        if (x is Array)
            return custom[typeof(Array)].Equals(x, y);

        // Tuples are an interface, not a generic definition, so they are looked up under the
        // ITuple key explicitly.
        if (x is ITuple)
            return custom[typeof(ITuple)].Equals(x, y);

        var type = x.GetType();
        if (type.IsGenericType)
        {
            // Throws when dynamic code is not supported, before any generic lookup.
            Preconditions.True(RuntimeFeature.IsDynamicCodeSupported, nameof(RuntimeFeature.IsDynamicCodeSupported));
            var genericTypeDefinition = type.GetGenericTypeDefinition();
            // Lookup is by open generic definition, so every List<T> shares the enumerable
            // comparer.
            if (custom.TryGetValue(genericTypeDefinition, out var comparer))
                return comparer.Equals(x, y);
        }
        else
        {
            if (custom.TryGetValue(type, out var comparer))
                return comparer.Equals(x, y);
        }

        // Other types use their own Equals override.
        return System.Object.Equals(x, y);
    }

    /// <inheritdoc />
    public int GetHashCode(object? obj)
    {
        if (obj is null)
            return 0;

        // Hashing follows the same dispatch as Equals, so objects that are equal also share a hash
        // code.
        if (obj is Array)
            return custom[typeof(Array)].GetHashCode(obj);

        if (obj is ITuple)
            return custom[typeof(ITuple)].GetHashCode(obj);

        var type = obj.GetType();
        if (type.IsGenericType)
        {
            // Same dynamic code check as in Equals.
            Preconditions.True(RuntimeFeature.IsDynamicCodeSupported, nameof(RuntimeFeature.IsDynamicCodeSupported));
            var genericTypeDefinition = type.GetGenericTypeDefinition();
            if (custom.TryGetValue(genericTypeDefinition, out var comparer))
                return comparer.GetHashCode(obj);
        }
        else
        {
            if (custom.TryGetValue(type, out var comparer))
                return comparer.GetHashCode(obj);
        }

        return obj.GetHashCode();
    }
}
