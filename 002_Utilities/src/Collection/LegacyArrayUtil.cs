/*
 * Helpers for plain and jagged arrays, plus null-tolerant LINQ variants. Each IsEqual overload for
 * one to four levels of nesting peels off one level and calls the next lower overload, ending in
 * an element-wise check with the given comparer or the default one. ToStringCode recurses the same
 * way to emit C# array initializer text, and Multiply recurses to multiply doubles in place. The
 * remaining helpers build an array by computed index, take a maximum, return first or last
 * elements with a null or default fallback, rotate a list, and fill gaps in an indexed sequence
 * with generated items.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Utilities.Common;
using Utilities.Strings;
using Utilities.Precondition;
using System.Runtime.CompilerServices;
namespace Utilities.Collection;

#pragma warning disable S101 // Types should be named in PascalCase
public static class LegacyArrayUtil
#pragma warning restore S101 // Types should be named in PascalCase
{
    public static bool IsEqual<T>(this T[]? array1, T[]? array2, IEqualityComparer<T>? comparer=null)
    {
        // Two null arrays are equal, a null array never equals a non-null one, and arrays of
        // different lengths differ before any element is compared.
        if (array1 == null && array2 == null) return true;
        if (array1 == null || array2 == null) return false;
        if (array1.Length != array2.Length) return false;

        comparer ??= EqualityComparer<T>.Default;

        for (int i = 0; i < array1.Length; i++)
        {
            if (!comparer.Equals(array1[i], array2[i])) return false;
        }

        return true;
    }

    public static bool IsEqual<T>(this T[][]? array1, T[][]? array2, IEqualityComparer<T>? comparer = null)
    {
        if (array1 == null && array2 == null) return true;
        if (array1 == null || array2 == null) return false;
        if (array1.Length != array2.Length) return false;

        comparer ??= EqualityComparer<T>.Default;

        for (int i = 0; i < array1.Length; i++)
        {
            // Each inner pair goes to the next lower overload, so null inner arrays follow the
            // same null rules.
            if (!array1[i].IsEqual(array2[i], comparer)) return false;
        }

        return true;
    }

    public static bool IsEqual<T>(this T[][][]? array1, T[][][]? array2, IEqualityComparer<T>? comparer = null)
    {
        if (array1 == null && array2 == null) return true;
        if (array1 == null || array2 == null) return false;
        if (array1.Length != array2.Length) return false;

        comparer ??= EqualityComparer<T>.Default;

        for (int i = 0; i < array1.Length; i++)
        {
            if (!array1[i].IsEqual(array2[i], comparer)) return false;
        }

        return true;
    }

    public static bool IsEqual<T>(this T[][][][]? array1, T[][][][]? array2, IEqualityComparer<T>? comparer = null)
    {
        if (array1 == null && array2 == null) return true;
        if (array1 == null || array2 == null) return false;
        if (array1.Length != array2.Length) return false;

        comparer ??= EqualityComparer<T>.Default;

        for (int i = 0; i < array1.Length; i++)
        {
            if (!array1[i].IsEqual(array2[i], comparer)) return false;
        }

        return true;
    }

    public static string ToStringCode<T>(this T[][][]? source)
    {
        if (source is null) return "null";

        var nl = System.Environment.NewLine;
        // Produces "new" plus typeof(T).Name and the brackets, then the inner initializers joined
        // by a comma and newline inside braces; because it uses the CLR type name, Int32 appears
        // rather than the C# keyword int.
        return $"new {typeof(T).Name}[][][] {nl}" +
               $"{{" +
               $"{source.Select(i => i.ToStringCode()).ToStringJoin(", " + nl)}" +
               $"{nl}}}";
    }

    public static string ToStringCode<T>(this T[][]? source)
    {
        if (source is null) return "null";

        var nl = System.Environment.NewLine;
        return $"new {typeof(T).Name}[][] {nl}" +
               $"{{" +
               $"{source.Select(i => i.ToStringCode()).ToStringJoin(", " + nl)}" +
               $"{nl}}}";
    }

    public static string ToStringCode<T>(this T[]? source)
    {
        if (source is null) return "null";

        return $"new {typeof(T).Name}[] {{" +
               $"{source.Select(i => $"{i}").ToStringJoin(", ")}" +
               $"}}";
    }

    //Continuous

    public static void Multiply(this double[]? target, double[] source)
    {
        // A null target is skipped; the loop runs over source's length, so target must be at least
        // that long, and any extra target elements stay unchanged.
        if (target is null) return;

        for (int i = 0; i < source.Length; i++)
        {
            target[i] *= source[i];
        }
    }

    public static void Multiply(this double[][]? target, double[][] source)
    {
        if (target is null) return;

        for (int i = 0; i < source.Length; i++)
        {
            target[i].Multiply(source[i]);
        }
    }

    public static void Multiply(this double[][][]? target, double[][][] source)
    {
        if (target is null) return;

        for (int i = 0; i < source.Length; i++)
        {
            target[i].Multiply(source[i]);
        }
    }

    /// <summary>
    /// Places each item at the index chosen by indexSelector and doubles the capacity until that
    /// index fits. The result's length is therefore the start length doubled some number of times,
    /// not max index + 1, and slots never written hold default(TElement).
    /// </summary>
    public static TElement[] ToArray<TSource, TElement>(
        this IEnumerable<TSource> source,
        Func<TSource, int> indexSelector,
        Func<TSource, TElement> elementSelector,
        int length = 16)
    {
        var array = new TElement[length];

        foreach (var item in source)
        {
            var index = indexSelector(item);
            if (index >= array.Length)
            {
                // Example: with the default length 16 and an index of 40, size goes 16, 32, 64;
                // Math.Max lets a start length of 0 grow from 1.
                var size = Math.Max(array.Length, 1);
                while (index >= size) size *= 2;

                var grown = new TElement[size];

                Array.Copy(array, 0, grown, 0, array.Length);
                array = grown;
            }

            array[index] = elementSelector(item);
        }

        return array;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public  static int Max(this int[]? array)
    {
        // Null or empty input returns 0 rather than int.MinValue.
        if (array.IsNullOrEmpty()) return 0;

        var max=int.MinValue;
        foreach (var i in array)
        {
            max.ToMax(i);
        }

        return max;
    }
    #region System.Linq
    [Pure]
    public static TSource? FirstOrNull<TSource>(this IEnumerable<TSource> source, Func<TSource, bool>? predicate = null)
        where TSource : struct
    {
        if (source == null) throw new ArgumentNullException(nameof(source));

        // Returns the first item matching predicate, or simply the first item when predicate is
        // null; when nothing matches, default of TSource? is null.
        foreach (var item in source)
            if (predicate is null || predicate(item))
                return item;

        return default;
    }

    //ResharperBuggy: source is not null here
    [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
    [Pure]
    public static TSource? LastOrNull<TSource>(this IEnumerable<TSource> source, Func<TSource, bool>? predicate = null)
        where TSource : struct
    {
        if (source == null) throw new ArgumentNullException(nameof(source));

        // Lists are scanned backwards, so the first hit from the end returns at once; other
        // sequences are read in full, keeping the latest match.
        if (source is IList<TSource> list)
        {
            for (var i = list.Count - 1; i >= 0; i--)
            {
                var item = list[i];
                if (predicate is null || predicate(item))
                    return item;
            }
            return default;
        }
            
        TSource? nullable = null;
        foreach (var item in source)
        {
            if (predicate is null || predicate(item))
                nullable = item;
        }

        return nullable;
    }

    [Pure]
    public static TSource FirstSafe<TSource>(this IEnumerable<TSource> source, TSource defaultValue = default)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        // Lists read index 0 directly, and other sequences need only one MoveNext; an empty source
        // returns defaultValue instead of throwing.
        if (source is IList<TSource> list)
        {
            return list.IsEmpty() ? defaultValue : list[0];
        }

        using var enumerator = source.GetEnumerator();

        if (enumerator.MoveNext()) return enumerator.Current;

        return defaultValue;
    }

    [Pure]
    public static TSource FirstSafe<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate,
        TSource defaultValue = default)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (predicate == null) throw new ArgumentNullException(nameof(predicate));

        foreach (var item in source)
        {
            if (predicate(item))
                return item;
        }

        return defaultValue;
    }

    [Pure]
    public static TSource LastSafe<TSource>(this IEnumerable<TSource> source, TSource defaultValue = default)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (source is IList<TSource> list)
        {
            return list.IsEmpty() ? defaultValue : list.LastItem();
        }

        // Non-list sequences are walked to the end; if a sequence is empty, defaultValue comes
        // back unchanged.
        var last = defaultValue;
        foreach (var item in source)
        {
            last = item;
        }
        return last;
    }
    #endregion

    /// <summary>
    /// FirstItem, LastItem and LastItemRo return default(T) for an empty list instead of throwing.
    /// </summary>
    [Pure]
    public static T? FirstItem<T>(this IList<T> list) => list.IsEmpty() ? default : list[0];
        

    [Pure]
    public static T? LastItem<T>(this IList<T> list) => list.IsEmpty() ? default : list[^1];

    [Pure]
    public static T? LastItemRo<T>(this IReadOnlyList<T> list) => list.IsEmptyRo() ? default : list[^1];


    [Pure]
    public static IEnumerable<T> Rotate<T>(this IList<T> list, int count)
    {
        // Normalizes count into the range 0 to Count - 1, so negative counts rotate the other way.
        // For 5 items and a count of -2 this gives 3, yielding the items at 3, 4, 0, 1, 2. An
        // empty list makes the modulo throw DivideByZeroException.
        var normalized = (count % list.Count + list.Count) % list.Count;
        // When there is no effective rotation, the list itself is returned rather than a copy.
        if (normalized == 0) return list;

        return list.Skip(normalized).Concat(list.Take(normalized));
    }


    /// <summary>
    /// Lazily yields the items, inserting emptyGenerator(i) for each index skipped between
    /// consecutive mapped indices and stepping up or down to follow the direction of change. from
    /// is included in the leading fill and to is excluded from the trailing one, and an empty input
    /// yields nothing even with both set. Example: items mapped to 2 and 5, with from 0 and to 7,
    /// give gen(0), gen(1), item 2, gen(3), gen(4), item 5, gen(6).
    /// </summary>
    [Pure]
    public static IEnumerable<T> Inflate<T>(this IEnumerable<T> enumerable, Func<T, int> mapper, Func<int, T> emptyGenerator, int? from = default, int? to = default)
    {
        int? current = null;
        foreach (var item in enumerable)
        {
            var index = mapper(item);
            if (!current.HasValue)
            {
                if (from.HasValue)
                {
                    if (from < index)
                        for (var i = from.Value; i < index; i++) yield return emptyGenerator(i);
                    else if (from > index)
                        for (var i = from.Value; i > index; i--) yield return emptyGenerator(i);
                }
                current = index;
                yield return item;
            }
            else
            {
                if (current.Value < index)
                {
                    for (var i = current.Value + 1; i < index; i++)
                    {
                        yield return emptyGenerator(i);
                    }
                }
                else if (current.Value > index)
                {
                    for (var i = current.Value - 1; i > index; i--)
                    {
                        yield return emptyGenerator(i);
                    }
                }
                else
                {
                    // An item with the same index as the previous one is yielded without any
                    // filler, and current stays the same.
                    yield return item; continue;//nothing else to do
                }

                yield return item;

                current = index;
            }
        }

        if (to.HasValue && current.HasValue)
        {
            if (current.Value < to.Value)
            {
                for (var i = current.Value + 1; i < to.Value; i++)
                {
                    yield return emptyGenerator(i);
                }
            }
            else if (current.Value > to.Value)
            {
                for (var i = current.Value - 1; i > to.Value; i--)
                {
                    yield return emptyGenerator(i);
                }
            }
        }
    }
}
