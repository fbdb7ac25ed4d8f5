/*
 * Non-generic comparer that compares by structure: arrays, lists, immutable arrays and
 * dictionaries element by element, key-value pairs by key and value, tuples item by item, and
 * anything else with object.Equals. It dispatches on the runtime type to one of three helper
 * comparers. Each helper is built around an underlying comparer that defaults to this instance, so
 * nested elements are dispatched again in the same way. Equals and GetHashCode follow the same
 * branch order, which keeps equal values hashing alike.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using Array = System.Array;

namespace Ralnonor.Licensing.Utilities.Common.EqualityComparer;

public class DynamicEqualityComparer : IEqualityComparer
{
    /// <summary>
    /// Passing null makes the instance its own underlying comparer, so a list of arrays is compared
    /// all the way down to the arrays' elements.
    /// </summary>
    public static readonly DynamicEqualityComparer Default = new(null);

    private readonly Dictionary<Type, IEqualityComparer> custom;
    public EnumerableEqualityComparer EnumerableEqualityComparer { get; }
    public KeyValuePairEqualityComparer KeyValuePairEqualityComparer { get; }
    public ValueTupleEqualityComparer ValueTupleEqualityComparer { get; }

    public DynamicEqualityComparer(IEqualityComparer underlyingComparer)
    {
        // A supplied comparer instead judges the elements, keys, values and tuple items, while
        // this class still chooses the strategy for each container.
        if (underlyingComparer == null)
        {
            underlyingComparer = this;
        }
        
        EnumerableEqualityComparer = new EnumerableEqualityComparer(underlyingComparer);
        KeyValuePairEqualityComparer = new KeyValuePairEqualityComparer(underlyingComparer);
        ValueTupleEqualityComparer = new ValueTupleEqualityComparer(underlyingComparer);
        
        // Keys are generic type definitions (or Array and ITuple, matched by their own branches)
        // because lookup uses GetGenericTypeDefinition; closed generic types never match directly.
        custom = new Dictionary<Type, IEqualityComparer>
        {
            [typeof(Array)] = EnumerableEqualityComparer,
            [typeof(List<>)] = EnumerableEqualityComparer,
            [typeof(ImmutableArray<>)] = EnumerableEqualityComparer,
            [typeof(KeyValuePair<,>)] = KeyValuePairEqualityComparer,
            [typeof(Dictionary<,>)] = EnumerableEqualityComparer,
            [typeof(SortedDictionary<,>)] = EnumerableEqualityComparer,
            [typeof(ConcurrentDictionary<,>)] = EnumerableEqualityComparer,
            [typeof(ITuple)] = ValueTupleEqualityComparer
        };
    }
    
    public new bool Equals(object x, object y)
    {
        // Reference equality catches the same instance and two nulls; boxed value types never pass
        // here and go on to the type checks.
        if (x == y)
        {
            return true;
        }
        
        // Only objects of the exact same runtime type can be equal, so a List<int> never equals an
        // int[] holding the same items.
        if (x == null || y == null || x.GetType() != y.GetType())
        {
            return false;
        }
        
        if (x is Array)
        {
            return custom[typeof(Array)].Equals(x, y);
        }

        // Tuples are matched by interface, since no tuple's generic definition is ITuple itself.
        if (x is ITuple)
        {
            return custom[typeof(ITuple)].Equals(x, y);
        }
        
        Type type = x.GetType();
        if (type.IsGenericType)
        {
            Type genericType = type.GetGenericTypeDefinition();
            if (custom.TryGetValue(genericType, out IEqualityComparer equalityComparer))
            {
                return equalityComparer.Equals(x, y);
            }
        }
        else if (custom.TryGetValue(type, out IEqualityComparer equalityComparer))
        {
            return equalityComparer.Equals(x, y);
        }
        
        return object.Equals(x, y);
    }

    public int GetHashCode(object obj)
    {
        if (obj == null)
        {
            // Null hashes to 0, matching Equals, which treats two nulls as equal.
            return 0;
        }

        if (obj is Array)
        {
            return custom[typeof(Array)].GetHashCode(obj);
        }

        if (obj is ITuple)
        {
            return custom[typeof(ITuple)].GetHashCode(obj);
        }
        
        Type type = obj.GetType();
        if (type.IsGenericType)
        {
            Type genericType = type.GetGenericTypeDefinition();
            if (custom.TryGetValue(genericType, out IEqualityComparer equalityComparer))
            {
                return equalityComparer.GetHashCode(obj);
            }
        }
        else
        {
            if (custom.TryGetValue(type, out IEqualityComparer equalityComparer))
            {
                return equalityComparer.GetHashCode(obj);
            }
        }

        return obj.GetHashCode();
    }
    
    public bool IsOverloaded(Type type)
    {
        // True for any array type, or when type is itself one of the keys, such as typeof(List<>).
        return type.IsArray || custom.ContainsKey(type);
    }
}
