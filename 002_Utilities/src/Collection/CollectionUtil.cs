/*
 * General collection extensions: emptiness checks, bounds-checked lookups that fall back to a
 * default, a dictionary get that throws with the key in its message, copying into a span, in-place
 * fill, Fisher–Yates shuffling, building an array laid out by a mapped index, and dictionary
 * copying.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Utilities.Collection;

public static class CollectionUtil
{
    public static bool IsNullOrEmpty<T>(this ICollection<T>? list) => list == null || list.Count == 0;
    public static bool IsEmpty<T>(this ICollection<T> list) => list.Count == 0;
    public static bool IsNullOrEmptyRo<T>(this IReadOnlyList<T>? list) => list == null || list.Count == 0;
    public static bool IsEmptyRo<T>(this IReadOnlyList<T> list) => list.Count == 0;

    /// <summary>
    /// Any index outside 0..Length-1 yields defaultValue; for "abc", index 3 gives defaultValue.
    /// </summary>
    public static char GetDefault(this string? text, int index, char defaultValue = default)
        => index >= 0 && index < text!.Length ? text[index] : defaultValue;

    public static T GetDefault<T>(this IReadOnlyList<T> list, int index, T defaultValue = default)
        => index >= 0 && index < list!.Count ? list[index] : defaultValue;

    /// <summary>
    /// From-start indexes need a value below Count, and from-end indexes need 1..Count. With Count
    /// 3, ^1 gives list[2], ^3 gives list[0], and ^0 or ^4 give defaultValue.
    /// </summary>
    public static T GetDefault<T>(this IReadOnlyList<T> list, Index index, T defaultValue = default) =>
        index switch
        {
            { IsFromEnd: false, Value: >= 0 } when index.Value < list.Count => list[index.GetOffset(list.Count)],
            { IsFromEnd: true, Value: > 0 } when index.Value <= list.Count => list[index.GetOffset(list.Count)],
            _ => defaultValue,
        };

    /// <summary>
    /// A null key returns defaultValue instead of reaching TryGetValue, which would throw.
    /// </summary>
    public static TValue GetDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
        => key != null && dictionary.TryGetValue(key, out var value) ? value : defaultValue;
    /// <summary>
    /// An empty nullable key returns defaultValue; otherwise its underlying value is looked up.
    /// </summary>
    public static TValue GetDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey? key, TValue defaultValue = default)
        where TKey : struct
        => key != null && dictionary.TryGetValue(key!.Value, out var value) ? value : defaultValue;
    public static TValue? GetNullableDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue? defaultValue = default)
        where TValue : struct
        => key != null && dictionary.TryGetValue(key, out var value) ? value : defaultValue;

    /// <summary>
    /// Unlike the indexer, the exception message includes the key's text.
    /// </summary>
    public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        => dictionary.TryGetValue(key, out var value) ? value : throw new KeyNotFoundException($"{key} not found");

    public static void CopyTo<T>(this IEnumerable<T>? enumerable, Span<T> span)
    {
        // An empty span returns at once; more items than the span holds throws from the span
        // indexer.
        if (enumerable == null || span.IsEmpty) return;
        var i = 0;
        foreach (var item in enumerable)
        {
            span[i] = item;
            i++;
        }
    }

    /// <summary>
    /// An empty list throws, since RemoveAt receives -1.
    /// </summary>
    public static void RemoveLast<T>(this IList<T> list) => list.RemoveAt(list.Count - 1);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Fill<T>(this IList<T> list, T value)
    {
        for (var i = 0; i < list.Count; i++)
        {
            list[i] = value;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Fill<T>(this IList<T> list, Func<T> value)
    {
        for (var i = 0; i < list.Count; i++)
        {
            // The factory runs once per slot, so each slot can receive a separate instance.
            list[i] = value();
        }
    }

    public static T[] Shuffle<T>(this IEnumerable<T> list, Random random)
    {
        var array = list.ToArray();
        for (var i = 0; i < array.Length; i++)
        {
            // Fisher–Yates: slot i is swapped with a random index in [i, Length). With Length 4
            // and i = 1, Next(3) gives 0..2, so the target index is 1..3.
            var shuffledIndex = i + random.Next(array.Length - i);
            if (i != shuffledIndex)
            {
                (array[i], array[shuffledIndex]) = (array[shuffledIndex], array[i]);
            }
        }

        return array;
    }

    public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> list, int limit, Random random)
    {
        var array = list.ToArray();
        // Only the first limit positions are drawn, yet each is drawn from all remaining elements,
        // so the prefix is still a uniform random sample.
        limit = Math.Min(limit, array.Length);
        for (var i = 0; i < limit; i++)
        {
            var shuffledIndex = i + random.Next(array.Length - i);
            if (i != shuffledIndex)
            {
                (array[i], array[shuffledIndex]) = (array[shuffledIndex], array[i]);
            }
        }

        return array.Take(limit);
    }

    public static T[] ToInflatedArray<T>(this IEnumerable<T> enumerable, Func<T, int> indexMapper)
    {
        // An existing IList is reused so the source is enumerated only once. An empty source makes
        // Max throw. With mapped indexes 0 and 3, the result has length 4 and slots 1 and 2 hold
        // default; items that map to the same index overwrite earlier ones.
        var list = enumerable as IList<T> ?? enumerable.ToArray();

        var maxIndex = list.Select(indexMapper).Max();
        var result = new T[maxIndex + 1];
        foreach (var e in list)
        {
            result[indexMapper(e)] = e;
        }
        return result;
    }

    /// <summary>
    /// Shallow copy into a new Dictionary that uses the default key comparer, whatever comparer the
    /// source used.
    /// </summary>
    public static Dictionary<TKey, TValue> Copy<TKey, TValue>(this IDictionary<TKey, TValue> dictionary) where TKey : notnull
    {
        var result = new Dictionary<TKey, TValue>();
        foreach (var e in dictionary)
        {
            result[e.Key] = e.Value;
        }
        return result;
    }
    /// <summary>
    /// A default array becomes an empty sequence instead of throwing when enumerated.
    /// </summary>
    public static IEnumerable<T> CastSafe<T>(this ImmutableArray<T> array) => !array.IsDefault ? array : [];

}
