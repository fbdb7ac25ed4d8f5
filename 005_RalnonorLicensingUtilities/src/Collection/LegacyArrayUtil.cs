/*
 * Static helpers for plain and jagged arrays and sequences: element-wise equality and in-place
 * multiplication, C#-initializer-style dumps, building an array from index-tagged items, first and
 * last lookups that return null or a default instead of throwing, list rotation and gap filling.
 * The deeper overloads call the next shallower one on each row, so the rules of the
 * one-dimensional method apply at every level. No state is kept between calls.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Ralnonor.Licensing.Utilities.Common;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Collection
{
    //legacyでは内容を変えない可能性が高いのでモジュールにする
    public static class LegacyArrayUtil
    {
        #region Test

        /// <summary>
        /// Two null arrays are equal and one null is not; lengths must match, and a null comparer
        /// falls back to EqualityComparer&lt;T&gt;.Default.
        /// </summary>
        public static bool IsEqual<T>(this T[] array1, T[] array2, IEqualityComparer<T> comparer = null)
        {
            if (array1 == null && array2 == null) return true;
            if (array1 == null || array2 == null) return false;
            if (array1.Length != array2.Length) return false;
            if (comparer == null) comparer = EqualityComparer<T>.Default;
            for (var i = 0; i < array1.Length; i++)
            {
                if (!comparer.Equals(array1[i], array2[i])) return false;
            }
            return true;
        }

        /// <summary>
        /// The resolved comparer is passed down to each row, so null rows meet the same null rules
        /// one level deeper.
        /// </summary>
        public static bool IsEqual<T>(this T[][] array1, T[][] array2, IEqualityComparer<T> comparer = null)
        {
            if (array1 == null && array2 == null) return true;
            if (array1 == null || array2 == null) return false;
            if (array1.Length != array2.Length) return false;
            if (comparer == null) comparer = EqualityComparer<T>.Default;
            for (var i = 0; i < array1.Length; i++)
            {
                if (!IsEqual(array1[i], array2[i], comparer)) return false;
            }
            return true;
        }

        public static bool IsEqual<T>(this T[][][] array1, T[][][] array2, IEqualityComparer<T> comparer = null)
        {
            if (array1 == null && array2 == null) return true;
            if (array1 == null || array2 == null) return false;
            if (array1.Length != array2.Length) return false;
            if (comparer == null) comparer = EqualityComparer<T>.Default;
            for (var i = 0; i < array1.Length; i++)
            {
                if (!IsEqual(array1[i], array2[i], comparer)) return false;
            }
            return true;
        }

        public static bool IsEqual<T>(this T[][][][] array1, T[][][][] array2, IEqualityComparer<T> comparer = null)
        {
            if (array1 == null && array2 == null) return true;
            if (array1 == null || array2 == null) return false;
            if (array1.Length != array2.Length) return false;
            if (comparer == null) comparer = EqualityComparer<T>.Default;
            for (var i = 0; i < array1.Length; i++)
            {
                if (!IsEqual(array1[i], array2[i], comparer)) return false;
            }
            return true;
        }

        #endregion

        #region Dump

        /// <summary>
        /// Each row is dumped by the shallower overload and joined with a comma and newline; a null
        /// row prints as null.
        /// </summary>
        public static string ToStringCode<T>(this T[][][] source) => source == null
            ? "null"
            : $@"new {typeof(T).Name}[][][] {Environment.NewLine}{{{source.Select(i => i.ToStringCode()).ToStringJoin(", " + Environment.NewLine)}{Environment.NewLine}}}";

        public static string ToStringCode<T>(this T[][] source) => source == null
            ? "null"
            : $@"new {typeof(T).Name}[][] {Environment.NewLine}{{{source.Select(i => i.ToStringCode()).ToStringJoin(", " + Environment.NewLine)}{Environment.NewLine}}}";

        /// <summary>
        /// Elements go through string interpolation and the type by its runtime name, so an int
        /// array {1, 2} gives new Int32[] {1, 2}, and a null element leaves an empty slot.
        /// </summary>
        public static string ToStringCode<T>(this T[] source) => source == null
            ? "null"
            : $"new {typeof(T).Name}[] {{{source.Select(i => $@"{i}").ToStringJoin(", ")}}}";
        #endregion

        #region Aggregation Function

        /// <summary>
        /// Multiplies target in place over source's length, so [2,3] by [4,5] leaves [8,15]; target
        /// must be at least as long as source, a null target is skipped, and a null source throws.
        /// </summary>
        public static void Multiply(this double[] target, double[] source)
        {
            if (target == null) return;
            for (var i = 0; i < source.Length; i++)
                target[i] *= source[i];
        }

        public static void Multiply(this double[][] target, double[][] source)
        {
            if (target == null) return;
            for (var i = 0; i < source.Length; i++)
                Multiply(target[i], source[i]);
        }

        public static void Multiply(this double[][][] target, double[][][] source)
        {
            if (target == null) return;
            for (var i = 0; i < source.Length; i++)
                Multiply(target[i], source[i]);
        }

        /// <summary>
        /// Each item is written at the index its selector gives, so items may come in any order;
        /// unset slots stay default, a later item with the same index wins, and the result keeps
        /// its grown length rather than being trimmed. A negative index throws.
        /// </summary>
        public static TElement[] ToArray<TSource, TElement>(this IEnumerable<TSource> source, Func<TSource, int> indexSelector, Func<TSource, TElement> elementSelector, int length = 16)
        {
            var array = new TElement[length];
            foreach (var t in source)
            {
                var index = indexSelector.Invoke(t);
                if (index >= array.Length)
                {
                    //倍のサイズにしないと正しく取れないことがある
                    var size = Math.Max(array.Length, 1);
                    // The size is doubled until the index fits, starting from at least 1. For
                    // example, length 16 and index 40 grow the size to 32 and then 64.
                    while (index >= size)
                        size *= 2;

                    var grown = new TElement[size];
                    // Old contents are copied before the swap so earlier writes survive growth.
                    Array.Copy(array, 0, grown, 0, array.Length);
                    array = grown;
                }
                array[index] = elementSelector.Invoke(t);
            }

            return array;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Max(this int[] array)
        {
            // A null or empty array gives 0 rather than int.MinValue.
            if (array.IsNullOrEmpty())
                return 0;

            var result = int.MinValue;
            foreach (var i in array)
                result.ToMax(i);
            return result;
        }

        /// <summary>
        /// Returning a nullable lets no match differ from a found default such as 0; a null
        /// predicate matches the first item.
        /// </summary>
        public static TSource? FirstOrNull<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate = null) where TSource : struct
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            foreach (var i in source)
            {
                if (predicate == null || predicate.Invoke(i))
                    return i;
            }
            return null;
        }

        public static TSource? LastOrNull<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate = null) where TSource : struct
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            //IListは動的配列を想定しているのでReverse for文の方が軽微に早い

            if (source is IList<TSource> list)
            {
                // Lists are searched backwards, so the first match found is the last one.
                for (var i = list.Count - 1; i >= 0; i--)
                {
                    var item = list[i];
                    if (predicate == null || predicate.Invoke(item))
                        return item;
                }

                return null;
            }
            else
            {
                // Any other sequence must be read to the end, each match replacing the previous
                // one.
                TSource? result = null;
                foreach (var i in source)
                {
                    if (predicate == null || predicate.Invoke(i))
                        result = i;
                }

                return result;
            }
        }

        /// <summary>
        /// An empty source gives defaultValue, so a stored value equal to it can't be told apart
        /// from no item; non-list sources read only their first element.
        /// </summary>
        public static TSource FirstSafe<TSource>(this IEnumerable<TSource> source, TSource defaultValue = default)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            if (source is IList<TSource> list)
                return list.IsEmpty() ? defaultValue : list[0];

            using var enumerator = source.GetEnumerator();
            return enumerator.MoveNext() ? enumerator.Current : defaultValue;
        }

        public static TSource FirstSafe<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate, TSource defaultValue = default)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            // Unlike FirstOrNull, a null predicate is rejected here.
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));

            foreach (var t in source)
            {
                if (predicate.Invoke(t)) return t;
            }

            return defaultValue;
        }

        public static TSource LastSafe<TSource>(this IEnumerable<TSource> source, TSource defaultValue = default)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            // Lists are read at their last index; other sequences are walked fully, ending on the
            // last item.
            if (source is IList<TSource> list)
                return !list.IsEmpty() ? list.LastItem() : defaultValue;

            var result = defaultValue;
            foreach (var item in source)
                result = item;
            return result;
        }
        #endregion

        #region 要素参照
        #region 要素StackやQueueが乗れば
        //これらはIListにしないと、途中から見た時にGetEnumeratorのコストが本当にクソなので
        //IListは動的配列なのでその仕様を活かす
        public static T FirstItem<T>(this IList<T> list) => list.IsEmpty() ? default : list[0];

        /// <summary>
        /// An empty list gives default(T) rather than throwing; LastItemRo does the same for
        /// read-only lists.
        /// </summary>
        public static T LastItem<T>(this IList<T> list) => list.IsEmpty() ? default : list[list.Count - 1];
        public static T LastItemRo<T>(this IReadOnlyList<T> list) => list.IsEmptyRo() ? default : list[list.Count - 1];

        #endregion

        #region Rotate
        [SuppressMessage("ReSharper", "PossibleInvalidCast")]
        public static IEnumerable<T> Rotate<T>(this IList<T> list, int count)
        {
            // This rotates left by count modulo Count. For example, 5 items with count 7 start at
            // index 2. An empty list divides by zero, and a negative count rotates right.
            var mod = (count % list.Count + list.Count) % list.Count;
            // A rotation of zero returns the list object itself; otherwise the result is a lazy
            // Skip/Concat, so the list is read only when the sequence is enumerated.
            return mod == 0 ? list : list.Skip(mod).Concat(list.Take(mod));
        }
        #endregion

        #region Inflate

        //空白値生成器を与えられて要素を埋める
        public static IEnumerable<T> Inflate<T>(this IEnumerable<T> enumerable, Func<T, int> mapper, Func<int, T> emptyGenerator, int? from = null, int? to = null)
        {
            // Holds the index of the last item yielded; null means no item has been seen yet.
            int? current = null;
            foreach (var item in enumerable)
            {
                // Between consecutive items the missing indices are generated in whichever
                // direction the indices run; from 0, items at 2, 3 and 6, and to 8 yield e(0),
                // e(1), item 2, item 3, e(4), e(5), item 6, e(7).
                var index = mapper.Invoke(item);
                switch (current)
                {
                    case null:
                        // from matters only before the first item and is inclusive: from 5 with a
                        // first index of 2 emits e(5), e(4), e(3), while from equal to the first
                        // index emits nothing.
                        if (from.HasValue)
                        {
                            switch (from)
                            {
                                case var _ when from < index:
                                    for (var i = from.Value; i < index; i++) yield return emptyGenerator.Invoke(i);
                                    break;
                                case var _ when from > index:
                                    for (var i = from.Value; i > index; i--) yield return emptyGenerator.Invoke(i);
                                    break;
                            }
                        }
                        current = index;
                        yield return item;
                        break;

                    default:

                        switch (current)
                        {
                            case var _ when current < index:
                                for (var i = current.Value + 1; i < index; i++) yield return emptyGenerator.Invoke(i);
                                break;
                            case var _ when current > index:
                                for (var i = current.Value - 1; i > index; i--) yield return emptyGenerator.Invoke(i);
                                break;
                            // An index equal to the previous one yields the item with no fillers
                            // and leaves current unchanged.
                            default:
                                yield return item;
                                continue;
                        }
                        yield return item;

                        current = index;
                        break;
                }
            }

            // to is exclusive and applies only once an item was seen, so an empty source yields
            // nothing even when from and to are set.
            if (to != null && current != null)
            {
                switch (current)
                {
                    case var _ when current < to:
                        for (var i = current.Value + 1; i < to; i++) yield return emptyGenerator.Invoke(i);
                        break;
                    case var _ when current > to:
                        for (var i = current.Value - 1; i > to; i--) yield return emptyGenerator.Invoke(i);
                        break;
                }
            }
        }
        #endregion
        #endregion
    }
}
