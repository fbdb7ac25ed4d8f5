/*
 * Holds a weighted value with an element count alongside the sum, weighted sum and weight. It
 * converts implicitly to Avg, and ToWeighted rebuilds a Weighted<T> from Avg and Weight.
 */
using System.Collections;
using System.Numerics;
using Ralnonor.Licensing.Utilities.Common.Ordering;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Common.Weight;

public readonly partial struct WeightedProtected<T>
	where T : IBinaryFloatingPointIeee754<T>
{
	public T Sum { get; }
	public int Count { get; }
	public T SumWeighted { get; }
	public T Weight { get; }

	/// <summary>
	/// Count defaults to 1, so a value built without an explicit count is not empty, while
	/// default(WeightedProtected&lt;T&gt;) has Count 0 and reports IsEmpty.
	/// </summary>
	private WeightedProtected(
		T sum,
		int count = 1,
		T sumWeighted = default!,
		T weight = default!
	)
	{
		Sum = sum;
		SumWeighted = sumWeighted;
		Weight = weight;
		Count = count;
	}

	public static implicit operator T(WeightedProtected<T> weighted) => weighted.Avg;

	public Weighted<T> ToWeighted() => Weighted<T>.FromAvg(Avg, Weight);
	public bool IsEmpty => Count == 0;
	public override string ToString() => ToString($"{Avg}", Weight);
}

public static class WeightedProtectedExtentions
{
	/// <summary>
	/// Copies each element's Avg through the implicit conversion to T.
	/// </summary>
	public static T[] ToArray<T>(this IList<WeightedProtected<T>> list)
		where T : IBinaryFloatingPointIeee754<T>
	{
		var result = new T[list.Count];
		for (var i = 0; i < result.Length; i++)
			result[i] = list[i];
		return result;
	}
}
