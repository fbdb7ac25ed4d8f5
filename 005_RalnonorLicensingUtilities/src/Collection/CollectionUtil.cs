/*
 * Extension helpers over the standard collection interfaces: emptiness tests, bounds-checked reads
 * that fall back to a default, in-place fills, Fisher–Yates shuffles on a copied array, an array
 * indexed by a per-item mapping, and a shallow dictionary copy. None keeps state between calls.
 */
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;

namespace Ralnonor.Licensing.Utilities.Collection
{
    public static class CollectionUtil
    {
        #region Collections
        //ICollection          Any

        //IReadOnlyCollection  Any

        //IList                Random Access
        //List

        //IReadOnlyList        Random Access, Read Only

        //Array                Random Access Fixed Size

        //IDictionary          Random Access
        //Dictionary

        //IReadOnlyDictionary  Random Access, Read Only

        //ISet                 NoOrder
        //HashSet

        //IReadOnlySet         NoOrder

        public static bool IsNullOrEmpty<T>(this ICollection<T> list) => (list == null || list.Count == 0);
        /// <summary>
        /// Unlike IsNullOrEmpty, this needs a non-null collection, since reading Count on null
        /// throws.
        /// </summary>
        public static bool IsEmpty<T>(this ICollection<T> list) => list.Count == 0;

        public static bool IsNullOrEmptyRo<T>(this IReadOnlyList<T> list) => (list == null || list.Count == 0);
        public static bool IsEmptyRo<T>(this IReadOnlyList<T> list) => list.Count == 0;

        public static T GetDefault<T>(this IReadOnlyList<T> list, int index, T defaultValue = default) => (index < 0) || (index >= list.Count) ? defaultValue : list[index];
        /// <summary>
        /// For a from-end Index the valid range is 1..Count, so on 3 items ^1 reads the last item,
        /// ^3 the first, and ^0 or ^4 return defaultValue; a from-start Index must be below Count.
        /// </summary>
        public static T GetDefault<T>(this IReadOnlyList<T> list, Index index, T defaultValue = default) => (index.IsFromEnd ? index.Value > 0 && index.Value <= list.Count : index.Value >= 0 && index.Value < list.Count) ? list[index.GetOffset(list.Count)] : defaultValue;
        public static TValue GetDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default) => dictionary.TryGetValue(key, out var value) ? value : defaultValue;

        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
            => dictionary.TryGetValue(key, out var value) ? value : throw new KeyNotFoundException($"{key} not found");

        /// <summary>
        /// Writes items in order from span[0], so the span must be at least as long as the sequence
        /// or the write past its end throws; a null sequence or empty span writes nothing.
        /// </summary>
        public static void CopyTo<T>(this IEnumerable<T> enumerable, Span<T> span)
        {
            if (enumerable == null || span.IsEmpty) return;

            var index = 0;
            foreach (var i in enumerable)
            {
                span[index] = i;
                index++;
            }
        }

        public static void RemoveLast<T>(this IList<T> list) => list.RemoveAt(list.Count - 1);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Fill<T>(this IList<T> list, T value)
        {
            for (var i = 0; i < list.Count; i++) list[i] = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Fill<T>(this IList<T> list, Func<T> value)
        {
            for (var i = 0; i < list.Count; i++) list[i] = value.Invoke();
        }

        #endregion

        /// <summary>
        /// Fisher–Yates over a copy: position i swaps with a random position in [i, Length),
        /// leaving the source sequence as it was.
        /// </summary>
        public static T[] Shuffle<T>(this IEnumerable<T> list, Random random)
        {
            var array = list.ToArray();
            for (var i = 0; i < array.Length; i++)
            {
                var index = i + random.Next(array.Length- i);
                if (i != index)
                    (array[i], array[index]) = (array[index], array[i]);
            }
            return array;
        }

        /// <summary>
        /// Only the first limit positions are shuffled, which is enough to draw limit distinct
        /// items; for example 10 items with limit 3 make three swaps and yield the first three. A
        /// limit above the count is clamped to it.
        /// </summary>
        public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> list, int limit, Random random)
        {
            var array = list.ToArray();
            limit = Math.Min(limit, array.Length);
            for (var i = 0; i < limit; i++)
            {
                var index = i + random.Next(array.Length - i);
                if (i != index)
                    (array[i], array[index]) = (array[index], array[i]);
            }
            return array.Take(limit);
        }

        public static T[] ToInflatedArray<T>(this IEnumerable<T> enumerable, Func<T, int> indexMapper)
        {
            var list = enumerable as IList<T> ?? enumerable.ToArray();
            // Sized to the largest mapped index plus one, so indices 0 and 3 give length 4 with
            // slots 1 and 2 left default; a later item with the same index overwrites an earlier
            // one, and an empty source makes Max throw.
            var array = new T[list.Select(indexMapper).Max() + 1];
            foreach (var i in list)
                array[indexMapper.Invoke(i)] = i;
            return array;
        }

        public static Dictionary<TKey, TValue> Copy<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            var copy = new Dictionary<TKey, TValue>();
            foreach (var (key, value) in dictionary)
                copy[key] = value;
            return copy;
        }

        /// <summary>
        /// A default ImmutableArray has no backing array, so it is mapped to an empty sequence
        /// instead of being enumerated.
        /// </summary>
        public static IEnumerable<T> CastSafe<T>(this ImmutableArray<T> array) => array.IsDefault ? Enumerable.Empty<T>() : array;
    }
}
