/*
 * Extension methods that bridge Optional and collections. Lookups on lists and dictionaries return
 * Empty for a missing index or key instead of throwing. Projections drop the empty results, and
 * the Zip overloads combine two optionals only when both hold values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utilities.Precondition;

namespace Utilities.Collection;

public static class OptionalUtil
{
    public static Optional<T> GetOptional<T>(this IReadOnlyList<T> list, int index)
    {
        // Any index outside 0..Count-1, including a negative one, gives Empty; for a list of 3,
        // index 3 is Empty.
        return index >= 0 && index < list.Count ? Optional<T>.Of(list[index]) : Optional<T>.Empty;
    }

    public static Optional<TValue> GetOptional<TKey,TValue>(this Dictionary<TKey, TValue> dictionary, TKey key )
        where TKey : notnull 
    {
        // A key stored with a null value yields a present Optional holding null, not Empty.
        return dictionary.TryGetValue(key, out var value) ? Optional<TValue>.Of(value) : Optional<TValue>.Empty;
    }
    public static Optional<TValue> GetOptional<TKey,TValue>(this IDictionary<TKey, TValue> dictionary, TKey key )
        where TKey : notnull 
    {
        return dictionary.TryGetValue(key, out var value) ? Optional<TValue>.Of(value) : Optional<TValue>.Empty;
    }
    public static Optional<TValue> GetOptional<TKey,TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key )
        where TKey : notnull 
    {
        return dictionary.TryGetValue(key, out var value) ? Optional<TValue>.Of(value) : Optional<TValue>.Empty;
    }
    
    public static Optional<T> FirstOptional<T>(this IEnumerable<T> list, Func<T,bool>? predicate = null)
    {
        foreach (var i in list)
        {
            // A null predicate matches every element, so the result is simply the first element,
            // or Empty for an empty sequence.
            if (predicate?.Invoke(i) ?? true)
            {
                return Optional<T>.Of(i);
            }
        }
        return Optional<T>.Empty;
    }

    public static IEnumerable<IGrouping<TKey, TElements>> GroupByOptional<TKey, TElements>(this IEnumerable<TElements> list, Func<TElements, Optional<TKey>> lambda)
    {
        // Optional does not override Equals, so GroupBy compares keys with the default struct
        // equality over the value and the flag; groups with an empty key are discarded, and the
        // remaining groups are rewrapped with the unwrapped key.
        return list.GroupBy(lambda).Where(g=>g.Key.HasValue).Select(g=>new Common.Groupping<TKey,TElements>(g.Key.Single(),g));
    }

    public static IEnumerable<T2> SelectOptional<T, T2>(this IEnumerable<T> list, Func<T, Optional<T2>> lambda)
    {
        return list.Select(lambda).UnwrapOptional();
    }
    public static IEnumerable<T2> SelectOptional<T, T2>(this IEnumerable<T> list, Func<T,int, Optional<T2>> lambda)
    {
        return list.Select(lambda).UnwrapOptional();
    }
        
    public static IEnumerable<T> UnwrapOptional<T>(this IEnumerable<Optional<T>> list)
    {
        // Filtering on HasValue first is what keeps Single from ever seeing an empty Optional.
        return list.Where(o=>o.HasValue).Select(o=>o.Single());
    }

    public static Optional<(T1,T2)> Zip<T1, T2>(this Optional<T1> optional1,
        Optional<T2> optional2)
    {
        if (optional1.HasValue && optional2.HasValue)
        {
            return Optional<(T1, T2)>.Of((optional1.Single(), optional2.Single()));
        }
        return Optional<(T1, T2)>.Empty;
    }
    
    public static Optional<T3> Zip<T1, T2,T3>(this Optional<T1> optional1,
        Optional<T2> optional2,Func<T1,T2,T3> lambda)
    {
        if (optional1.HasValue && optional2.HasValue)
        {
            return Optional<T3>.Of(lambda(optional1.Single(), optional2.Single()));
        }
        return Optional<T3>.Empty;
    }

    public static Optional<T3> Zip<T1, T2,T3>(this Optional<T1> optional1,
        Optional<T2>? optional2,Func<T1,T2,T3> lambda)
    {
        // A null optional2 and an empty optional2 both give Empty, and the lambda runs only when
        // both values exist.
        if (optional1.HasValue && optional2.HasValue && optional2.Value.HasValue)
        {
            return Optional<T3>.Of(lambda(optional1.Single(), optional2.Value.Single()));
        }
        return Optional<T3>.Empty;
    }
    
    public static Optional<T> ToOptional<T>(this T? t) where T: class => t is not null ? Optional<T>.Of(t) : Optional<T>.Empty;
    public static Optional<T> ToOptional<T>(this T? t) where T : struct => t is not null ? Optional<T>.Of(t.Value) : Optional<T>.Empty;
}
