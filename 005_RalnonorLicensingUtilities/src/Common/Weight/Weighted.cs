/*
 * Represents a weighted number kept as a running Sum and a total Weight, with Avg, FromAvg and
 * formatting supplied by the other part of the struct. Values combine by adding both components,
 * scale by multiplying both, and convert implicitly to their Avg. The span and sequence extensions
 * below copy out that Avg. Ordering compares Avg first and Weight second.
 */
using System.Collections;
using System.Numerics;
using Ralnonor.Licensing.Utilities.Common.Ordering;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Common.Weight;

public readonly partial struct Weighted<T>
	: IComparable, IComparable<Weighted<T>>
	where T : IBinaryFloatingPointIeee754<T>
{
	// https://en.wikipedia.org/wiki/Binary64
	public T Sum { get; }
	public T Weight { get; }

	private Weighted(T sum, T weight)
	{
		Sum = sum;
		Weight = weight;
	}

	public void Deconstruct(out T avg, out T weight) { avg = Avg; weight = Weight; }
	public static implicit operator T(Weighted<T> weighted) => weighted.Avg;

	#region math operations
	/// <summary>
	/// Addition is component-wise: (sum 4, weight 2) + (sum 2, weight 2) gives (6, 4).
	/// </summary>
	public static Weighted<T> operator +(Weighted<T> w1, Weighted<T> w2) => new(w1.Sum + w2.Sum, w1.Weight + w2.Weight);
	public Weighted<T> Amplify(T value) => new(Sum * value, Weight * value);
	/// <summary>
	/// Halves the combined sum and weight, so the example above becomes (3, 2); the Sum-to-Weight
	/// ratio is unchanged.
	/// </summary>
	public Weighted<T> AverageWith(Weighted<T> other) => (this + other).Amplify(T.CreateChecked(0.5));
	public bool AlmostEqual(Weighted<T> other, T epsilon) => Avg.AlmostEqual(other.Avg, epsilon);

	public Weighted<TTo> RuntimeCast<TTo>()
		where TTo : IBinaryFloatingPointIeee754<TTo>
	{
		// Avg and Weight pass through dynamic, so the call to Weighted<TTo>.FromAvg binds at run
		// time and an unsupported conversion throws only then.
		var avg = Avg.RuntimeCast<dynamic>();
		var weight = Weight.RuntimeCast<dynamic>();
		return Weighted<TTo>.FromAvg(avg, weight);
	}

	/// O(Increase Weight)
	public Weighted<T> Increase(T value) => new(Sum + Avg * value, Weight + value);
	#endregion

	#region comparison logics
	public int CompareTo(Weighted<T> other) =>
		OrderingHelper.Create()
			.Compare(Avg, other.Avg)
			.Compare(Weight, other.Weight)
			.Result;

	/// <summary>
	/// Casting a non-Weighted object throws InvalidCastException, and unboxing null throws
	/// NullReferenceException.
	/// </summary>
	public int CompareTo(object obj) => CompareTo((Weighted<T>)obj);
	#endregion

	public override string ToString() => ToString($"{Avg}", Weight);
}

public static partial class WeightedFExtentions
{
	/// <summary>
	/// Starts from default, which has zero sum and zero weight, so an empty sequence returns that
	/// zero value.
	/// </summary>
	public static Weighted<T> Sum<T>(this IEnumerable<Weighted<T>> enumerable) where T : IBinaryFloatingPointIeee754<T>
	{
		var result = default(Weighted<T>);
		foreach (var weighted in enumerable)
			result += weighted;
		return result;
	}

	public static Weighted<T> Sum<T>(this Span<Weighted<T>> span) where T : IBinaryFloatingPointIeee754<T> =>
		((ReadOnlySpan<Weighted<T>>)span).Sum();

	public static Weighted<T> Sum<T>(this ReadOnlySpan<Weighted<T>> span) where T : IBinaryFloatingPointIeee754<T>
	{
		var result = default(Weighted<T>);
		foreach (var weighted in span)
			result += weighted;
		return result;
	}

	public static void Add<T>(this Span<Weighted<T>> target, ReadOnlySpan<Weighted<T>> source)
		where T : IBinaryFloatingPointIeee754<T>
	{
		for (var i = 0; i < target.Length; i++)
			target[i] += source[i];
	}

	/// <summary>
	/// Each plain value goes through the explicit conversion to Weighted&lt;T&gt; before being
	/// added.
	/// </summary>
	public static void Add<T>(this Span<Weighted<T>> target, ReadOnlySpan<T> source)
		where T : IBinaryFloatingPointIeee754<T>
	{
		for (var i = 0; i < target.Length; i++)
			target[i] += (Weighted<T>)source[i];
	}

	/// <summary>
	/// Applies the row-wise Add to each pair of rows. The source needs at least as many rows as the
	/// target, and each source row at least as many entries as its target row.
	/// </summary>
	public static void Add<T>(this Span<Weighted<T>[]> target, ReadOnlySpan<T[]> source)
		where T : IBinaryFloatingPointIeee754<T>
	{
		for (var i = 0; i < target.Length; i++)
			Add<T>(target[i], source[i]);
	}

	public static void CopyTo<T>(this Span<Weighted<T>> span, Span<T> target)
		where T : IBinaryFloatingPointIeee754<T> => ((ReadOnlySpan<Weighted<T>>)span).CopyTo(target);

	/// <summary>
	/// Each element is written as its Avg through the implicit conversion to T.
	/// </summary>
	public static void CopyTo<T>(this ReadOnlySpan<Weighted<T>> span, Span<T> target)
		where T : IBinaryFloatingPointIeee754<T>
	{
		for (var i = 0; i < span.Length; i++)
			target[i] = span[i];
	}

	public static float[] ToFloatArray(this Span<Weighted<double>> span) =>
		((ReadOnlySpan<Weighted<double>>)span).ToFloatArray();

	public static float[] ToFloatArray(this Span<Weighted<float>> span) =>
		((ReadOnlySpan<Weighted<float>>)span).ToFloatArray();

	public static float[] ToFloatArray(this IEnumerable<Weighted<float>> enumerable) =>
		enumerable.Select(e => e.Avg).ToArray();

	/// <summary>
	/// Each nesting level maps its inner sequences through the next-smaller overload, ending with
	/// the Avg of each element.
	/// </summary>
	public static float[][] ToFloatArray(this IEnumerable<IEnumerable<Weighted<float>>> enumerable) =>
		enumerable.Select(e => e.ToFloatArray()).ToArray();

	public static float[][][] ToFloatArray(this IEnumerable<IEnumerable<IEnumerable<Weighted<float>>>> enumerable) =>
		enumerable.Select(e => e.ToFloatArray()).ToArray();
}
