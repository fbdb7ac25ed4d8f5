/*
 * Span helpers for numeric work: element-wise add and divide, sums, minimum and float/double
 * copies, plus a merge of two sorted spans, an in-place quicksort and a binary search. Most loops
 * run to the target's length, so the source must be at least as long.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Common;

public static class SpanUtil
{
	public static void Add(this Span<double> span, ReadOnlySpan<double> add)
	{
		for (var i = 0; i < span.Length; i++)
			span[i] += add[i];
	}

	public static void Div(this Span<double> span, double value)
	{
		for (var i = 0; i < span.Length; i++)
			span[i] /= value;
	}

	// https://www.geeksforgeeks.org/merge-sort/
	// https://www.geeksforgeeks.org/three-way-merge-sort/
	public static Span<T> Merge<T>(this Span<T> span, Span<T> ordered1, Span<T> ordered2, IComparer? comparer = null)
	{
		comparer ??= Comparer.Default;

		int i = 0, j = 0, k = 0; // stored position of left array, stored position of right array, stored position of output
		while (i < ordered1.Length && j < ordered2.Length)
		{
			var a = ordered1[i];
			var b = ordered2[j];
			// Ties take from ordered2, since ordered1 wins only when strictly smaller.
			if (comparer.Compare(a, b) < 0) { span[k++] = a; i++; } else { span[k++] = b; j++; }
		}
		// Only one input can have leftovers, so both copies start at k. For example, [1, 4] with
		// [2, 3] writes 1, 2, 3, then copies 4 to index 3.
		ordered1.Slice(i).CopyTo(span.Slice(k));
		ordered2.Slice(j).CopyTo(span.Slice(k));

		return span.Slice(0, ordered1.Length + ordered2.Length);
	}

	public static void Sort<T>(this Span<T> span, Func<T, T, int>? comparer = null)
	{
		comparer ??= Comparer<T>.Default.Compare;

		while (!span.IsEmpty)
		{
			var left = 0;
			var right = span.Length - 1;
			// Partitions around the middle element, sorts the part before left by recursion, and
			// keeps looping on the part after right instead of recursing into it.
			var pivot = span[(left + right) / 2];
			while (true)
			{
				while (comparer(span[left], pivot) < 0) left++;
				while (comparer(span[right], pivot) > 0) right--;
				if (left >= right) break;
				// When both scans stop on equal elements, such as two copies of the pivot, a swap
				// would change nothing, so both indexes step past them.
				if (comparer(span[left], span[right]) == 0) { left++; right--; continue; }
				(span[left], span[right]) = (span[right], span[left]);
			}

			if (left > 0) span.Slice(0, left).Sort(comparer);
			if (right >= span.Length - 1) break;
			span = span.Slice(right + 1);
		}
	}

	public static string ToStringPretty<T>(this ReadOnlySpan<T> span) => span.ToArray().ToStringPretty();
	public static string ToStringPretty<T>(this Span<T> span) => span.ToArray().ToStringPretty();

	// https://www.geeksforgeeks.org/binary-search/
	public static int BinarySearch<T>(this Span<T> span, T value, IComparer? comparer = null)
	{
		comparer ??= Comparer.Default;

		// Searches the half-open range [left, right) of an ascending span and returns -1, not a
		// complement, when the value is absent. For example, 4 in [1, 3, 5, 7] sets right to 2,
		// then left to 2, and returns -1.
		int left = 0, right = span.Length;
		while (left < right)
		{
			var middle = (left + right) / 2;
			var c = comparer.Compare(span[middle], value);
			if (c == 0) return middle;
			if (c < 0) left = middle + 1; else right = middle;
		}
		return -1;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static double Sum(this ReadOnlySpan<double> span)
	{
		double sum = 0;
		foreach (var value in span) sum += value;
		return sum;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static float Sum(this ReadOnlySpan<float> span)
	{
		float sum = 0;
		foreach (var value in span) sum += value;
		return sum;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static float Sum(this Span<float> span)
	{
		float sum = 0;
		foreach (var value in span) sum += value;
		return sum;
	}

	public static bool Equals<T>(Span<T> span1, Span<T> span2)
	{
		if (span1.Length != span2.Length) return false;
		// Elements are compared with object.Equals, which treats two nulls as equal.
		for (var i = 0; i < span1.Length; i++)
			if (!Equals(span1[i], span2[i]))
				return false;
		return true;
	}

	public static double Min(this ReadOnlySpan<double> span)
	{
		double? min = null;
		foreach (var value in span)
			if (min is null || min > value)
				min = value;
		// An empty span yields 0, which cannot be told apart from a real minimum of 0.
		return min ?? 0;
	}

	public static void Slurp(this Span<float> target, ReadOnlySpan<double> source) => target.Slurp(source, target.Length);

	/// <summary>
	/// The double-to-float cast narrows, so precision is lost and values beyond float's range
	/// become infinity.
	/// </summary>
	public static void Slurp(this Span<float> target, ReadOnlySpan<double> source, int length)
	{
		for (var i = 0; i < length; i++)
			target[i] = (float)source[i];
	}

	public static void Slurp(this Span<double> target, ReadOnlySpan<float> source) => target.Slurp(source, target.Length);

	public static void Slurp(this Span<double> target, ReadOnlySpan<float> source, int length)
	{
		for (var i = 0; i < length; i++)
			target[i] = source[i];
	}

	public static void Slurp<T>(this Span<T> target, ReadOnlySpan<T> source)
	{
		// CopyTo requires the target to be at least as long as the source and throws
		// ArgumentException otherwise.
		source.CopyTo(target);
	}

	public static void Slurp<T>(this Span<T> target, Span<T> source, int length)
	{
		source.Slice(0, length).CopyTo(target);
	}

	public static void Slurp<T>(this Span<T> target, ReadOnlySpan<T> source, int length)
	{
		source.Slice(0, length).CopyTo(target);
	}
}
