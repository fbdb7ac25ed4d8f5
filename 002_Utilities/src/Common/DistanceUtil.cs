/*
 * Computes normalized distances where one missing side counts as 1 and two missing sides as 0.
 * Scalar gaps map into [0, 1) through Delta(double, double). The list overload averages these per
 * index, and the struct overloads average distance and weight pairs from the caller's estimation,
 * with zero total weight giving 0.
 */
namespace Utilities.Common;

using System.Collections.Generic;
using System.Linq;
using System;
using Utilities.Collection;

public static class DistanceUtil
{
	/// <summary>
	/// Gives every estimated distance a weight of 1, so the result is their plain mean.
	/// </summary>
	public static double Delta<T>(T? item1, T? item2, Func<T, T, IEnumerable<double>> estimation) where T : struct
		=> Delta(item1, item2, (t1, t2) => estimation(t1, t2).Select(d => (d, 1.0)));

	public static double Delta<T>(T? item1, T? item2, Func<T, T, IEnumerable<(double, double)>> estimation) where T : struct
	{
		if (!item1.HasValue && !item2.HasValue)
			return 0;
		if (!item1.HasValue || !item2.HasValue)
			return 1;
		var delta = 0.0;
		var denominator = 0.0;
		foreach (var (distance, weight) in estimation(item1.Value, item2.Value))
		{
			delta += distance * weight;
			denominator += weight;
		}
		if (denominator == 0.0)
			return 0;

		return delta / denominator;
	}

	public static double Delta(IReadOnlyList<double> array1, IReadOnlyList<double> array2, Func<int, double>? weightLambda = null)
	{
		if (array1 == null && array2 == null)
			return 0;
		if (array1 == null || array2 == null)
			return 1;

		var maxLength = Math.Max(array1.Count, array2.Count);
		if (maxLength == 0)
			return 0;

		var delta = 0.0;
		var denominator = 0.0;

		for (var index = 0; index < maxLength; index++)
		{
			var weight = weightLambda != null ? weightLambda(index) : 1.0;
			if (weight == 0)
				continue;

			// maxLength can exceed the shorter list's Count, so each side is read through
			// GetDefault with a fallback of 0.0.
			delta += Delta(array1.GetDefault(index, 0.0), array2.GetDefault(index, 0.0)) * weight;
			denominator += weight;
		}

		if (denominator <= 0.0)
			return 0;

		return delta / denominator;
	}

	public static double Delta(double? value1, double? value2)
	{
		if (!value1.HasValue && !value2.HasValue) 
			return 0;
		if (!value1.HasValue || !value2.HasValue) 
			return 1;
		return Delta(value1.Value, value2.Value);
	}

	/// <summary>
	/// Example: 3 and 1 differ by 2, giving 1 - 1/3, about 0.667; equal values give 0, and the
	/// result approaches 1 as the gap grows.
	/// </summary>
	public static double Delta(double value1, double value2) => 1.0 - 1.0 / (1.0 + Math.Abs(value1 - value2));

	/// <summary>
	/// A weighted mean in which value2 always has weight 1; for example, Combine(0.2, 0.8, 3) =
	/// (0.6 + 0.8) / 4 = 0.35.
	/// </summary>
	public static double Combine(double value1, double value2, double weight1 = 1.0)
		=> (value1 * weight1 + value2) / (weight1 + 1.0);
}
