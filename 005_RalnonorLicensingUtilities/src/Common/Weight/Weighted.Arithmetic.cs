using System.Numerics;

namespace Ralnonor.Licensing.Utilities.Common.Weight;

public readonly partial struct Weighted<T>
{
	public T Avg => ToAvg(Sum, Weight);

	/// <summary>
	/// A zero weight gives a zero average instead of NaN.
	/// </summary>
	public static T ToAvg(T sum, T weight) => weight == T.Zero ? T.Zero : sum / weight;

	public static Weighted<T> FromAvg(T avg, T weight) => new(avg * weight, weight);

	/// <summary>
	/// A plain value counts with weight one.
	/// </summary>
	public static explicit operator Weighted<T>(T value) => new(value, T.One);

	public static string ToString(string avg, T weight) => $"{avg}({weight})";
}

/// <summary>
/// Keeps the plain sum and count beside the weighted ones, so the average falls back to the plain
/// mean when every weight is zero.
/// </summary>
public readonly partial struct WeightedProtected<T>
{
	public T Avg => Weight != T.Zero ? SumWeighted / Weight : Count != 0 ? Sum / T.CreateChecked(Count) : T.Zero;

	public static WeightedProtected<T> FromAvg(T avg, T weight) => new(avg, 1, avg * weight, weight);

	public static WeightedProtected<T> operator +(WeightedProtected<T> w1, WeightedProtected<T> w2) =>
		new(w1.Sum + w2.Sum, w1.Count + w2.Count, w1.SumWeighted + w2.SumWeighted, w1.Weight + w2.Weight);

	public static string ToString(string avg, T weight) => Weighted<T>.ToString(avg, weight);
}

public static partial class WeightedFExtentions
{
	public static float[] ToFloatArray<T>(this ReadOnlySpan<Weighted<T>> span) where T : IBinaryFloatingPointIeee754<T>
	{
		var array = new float[span.Length];
		for (var i = 0; i < span.Length; i++)
			array[i] = float.CreateTruncating(span[i].Avg);
		return array;
	}
}
