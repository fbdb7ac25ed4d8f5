/*
 * Extension helpers for spans: element-wise arithmetic, type-converting copies, merging and
 * sorting, binary search for a value or for a run of equal values, and pretty printing. Most loops
 * run over the target's length, so the source must be at least that long. The searches assume the
 * span is sorted ascending by the same comparer.
 */
using System.Collections;
using Utilities.Strings;

namespace Utilities.Common;

public static class SpanUtil
{
    /// <summary>
    /// Iterates over span's length, so add must be at least as long; its extra elements are
    /// ignored.
    /// </summary>
    public static void Add(this Span<double> span, ReadOnlySpan<double> add)
    {
        for (int i = 0; i < span.Length; i++)
        {
            span[i] += add[i];
        }
    }

    public static void Div(this Span<double> span, double value)
    {
        for (int i = 0; i < span.Length; i++)
        {
            span[i] /= value;
        }
    }

    /// <summary>
    /// Two-way merge of two ascending inputs into span, which must have room for both. On ties the
    /// element from ordered2 goes first. When the loop ends only one input can have leftovers, so
    /// both tail copies start at indexS.
    /// </summary>
    public static Span<T> Merge<T>(this Span<T> span, Span<T> ordered1, Span<T> ordered2, IComparer? comparer = null)
    {
        comparer ??= Comparer.Default;

        int index1 = 0;
        int index2 = 0;
        int indexS = 0;
        while (index1 < ordered1.Length && index2 < ordered2.Length)
        {
            T value1 = ordered1[index1];
            T value2 = ordered2[index2];

            if (comparer.Compare(value1, value2) < 0)
            {
                span[indexS++] = value1;
                index1++;
            }
            else
            {
                span[indexS++] = value2;
                index2++;
            }
        }

        ordered1.Slice(index1).CopyTo(span.Slice(indexS));
        ordered2.Slice(index2).CopyTo(span.Slice(indexS));

        return span.Slice(0, ordered1.Length + ordered2.Length);
    }

    /// <summary>
    /// Partitions around the middle element, recurses into the left part and loops over the part
    /// right of the partition, so only one side uses the call stack.
    /// </summary>
    public static void Sort<T>(this Span<T> span, Func<T?, T?, int>? comparer = null)
    {
        comparer ??= Comparer<T>.Default.Compare;

        while (!span.IsEmpty)
        {
            int left = 0;
            int right = span.Length - 1;
            T pivot = span[(left + right) / 2];

            while (true)
            {
                while (comparer(span[left], pivot) < 0) left++;
                while (comparer(span[right], pivot) > 0) right--;
                if (left >= right)
                {
                    break;
                }

                // Two elements that both equal the pivot would be swapped forever, so the scan
                // steps past them instead.
                if (comparer(span[left], span[right]) == 0)
                {
                    left++;
                    right--;
                }
                else
                {
                    (span[left], span[right]) = (span[right], span[left]);
                }
            }

            if (left > 0) Sort(span.Slice(0, left), comparer);
            if (right > span.Length - 1) break;
            span = span.Slice(right + 1);
        }
    }

    public static string ToStringPretty<T>(this ReadOnlySpan<T> span) => span.ToArray().ToStringPretty();
    public static string ToStringPretty<T>(this Span<T> span) => span.ToArray().ToStringPretty();


    /// <summary>
    /// Returns the index of some matching element, not necessarily the first, or -1 when there is
    /// none; right is exclusive. For [1, 3, 5, 7] and 4, middle 2 gives right = 2, middle 1 gives
    /// left = 2, and -1 is returned.
    /// </summary>
    public static int BinarySearch<T>(this Span<T> span, T value, IComparer? comparer = null)
    {
        comparer ??= Comparer.Default;

        int left = 0;
        int right = span.Length;

        while (left < right)
        {
            int middle = (left + right) / 2;
            int comparerResult = comparer.Compare(span[middle], value);
            if (comparerResult == 0) return middle;
            if (comparerResult < 0)
            {
                left = middle + 1;
            }
            else
            {
                right = middle;
            }
        }

        return -1;
    }

    public static int BinarySearch<T>(this ReadOnlySpan<T> span, T value, IComparer? comparer = null)
    {
        comparer ??= Comparer.Default;

        int left = 0;
        int right = span.Length;

        while (left < right)
        {
            int middle = (left + right) / 2;
            int comparerResult = comparer.Compare(span[middle], value);
            if (comparerResult == 0) return middle;
            if (comparerResult < 0)
            {
                left = middle + 1;
            }
            else
            {
                right = middle;
            }
        }

        return -1;
    }

    /// <summary>
    /// Elements are compared with object.Equals, which boxes value types and treats two nulls as
    /// equal.
    /// </summary>
    public static bool Equals<T>(Span<T> span1, Span<T> span2)
    {
        if (span1.Length != span2.Length) return false;

        for (int i = 0; i < span1.Length; i++)
        {
            if (!Equals(span1[i], span2[i])) return false;
        }

        return true;
    }

    /// <summary>
    /// The first element always replaces the null start, because a comparison with null is false.
    /// For [3, 1, 2], min goes 3, then 1, and stays 1. An empty span returns 0.
    /// </summary>
    public static double Min(this ReadOnlySpan<double> span)
    {
        double? min = null;
        foreach (double d in span)
        {
            if (min <= d)
            {
                continue;
            }

            min = d;
        }
        return min ?? 0;
    }

    public static void Slurp(this Span<float> target, ReadOnlySpan<double> source) => Slurp(target, source, target.Length);

    /// <summary>
    /// Each double is narrowed by a cast, so precision is lost and values beyond float's range
    /// become infinities.
    /// </summary>
    public static void Slurp(this Span<float> target, ReadOnlySpan<double> source, int length)
    {
        for (int i = 0; i < length; i++)
        {
            target[i] = (float) source[i];
        }
    }

    public static void Slurp(this Span<double> target, ReadOnlySpan<float> source) => Slurp(target, source, target.Length);

    public static void Slurp(this Span<double> target, ReadOnlySpan<float> source, int length)
    {
        for (int i = 0; i < length; i++)
        {
            target[i] = source[i];
        }
    }

    public static void Slurp<T>(this Span<T> target, ReadOnlySpan<T> source) => source.CopyTo(target);

    public static void Slurp<T>(this Span<T> target, Span<T> source, int length) =>
        source.Slice(0, length).CopyTo(target);

    public static void Slurp<T>(this Span<T> target, ReadOnlySpan<T> source, int length) =>
        source.Slice(0, length).CopyTo(target);

    /// <summary>
    /// A cut larger than the length returns the whole span.
    /// </summary>
    public static Span<T> Cut<T>(this Span<T> span, int cut) => span.Slice(0, Math.Min(span.Length, cut));

    public static (int index, int length) BinarySearchRange<T>(this Span<T> span, T value, IComparer? comparer = null)
    {
        return BinarySearchRange((ReadOnlySpan<T>)span, value, comparer);
    }

    /// <summary>
    /// Widens one binary-search hit to the whole run of equal values and returns its start index
    /// and its one-past-end index. For [1, 2, 2, 2, 5] and 2, the hit at 2 extends down to 1 and up
    /// to 4, giving (1, 4). No match gives (-1, -1).
    /// </summary>
    public static (int index, int length) BinarySearchRange<T>(this ReadOnlySpan<T> span, T value, IComparer? comparer = null)
    {
        comparer ??= Comparer.Default;

        int index = BinarySearch<T>(span, value, comparer);

        if (index == -1)
        {
            // nothing found
            return (-1, -1);
        }

        int indexLower = index - 1;
        while (indexLower >= 0 && comparer.Compare(span[indexLower], value) == 0) indexLower--;
        indexLower++;

        int indexHigher = index + 1;
        while (indexHigher < span.Length && comparer.Compare(span[indexHigher], value) == 0) indexHigher++;

        return (indexLower, indexHigher);  // equal element found
    }
}
