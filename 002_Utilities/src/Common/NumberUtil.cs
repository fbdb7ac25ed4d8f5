/*
 * Compares IEEE floating-point scalars and arrays within a tolerance; arrays match only when both
 * are null, or when their lengths agree and every pair matches.
 */
namespace Utilities.Common;

using System.Numerics;

public static class NumberUtil
{
	public static bool CloseToSafe<T>(this T[] d1, T[] d2, T epsilon) where T : IFloatingPointIeee754<T>
	{
		if (d1 == null && d2 == null)
			return true;
		if (d1 == null || d2 == null)
			return false;

		if (d1.Length != d2.Length)
			return false;

		for (var index = 0; index < d1.Length; index++)
		{
			if (!d1[index].CloseToSafe(d2[index], epsilon))
				return false;
		}

		return true;
	}

	public static bool CloseTo<T>(this T[] d1, T[] d2, T epsilon) where T : IFloatingPointIeee754<T>
	{
		if (d1 == null && d2 == null)
			return true;
		if (d1 == null || d2 == null)
			return false;

		if (d1.Length != d2.Length)
			return false;

		for (var index = 0; index < d1.Length; index++)
		{
			if (!d1[index].CloseTo(d2[index], epsilon))
				return false;
		}

		return true;
	}

	/// <summary>
	/// The test is strictly less than epsilon, so a gap equal to epsilon fails; infinity minus
	/// infinity is NaN, so equal infinities are not close here.
	/// </summary>
	public static bool CloseTo<T>(this T d1, T d2, T epsilon) where T : IFloatingPointIeee754<T>
		=> T.Abs(d1 - d2) < epsilon;

	/// <summary>
	/// Like CloseTo, but equal infinities and two NaNs also count as close.
	/// </summary>
	public static bool CloseToSafe<T>(this T d1, T d2, T epsilon) where T : IFloatingPointIeee754<T>
		=> d1 == d2 || (T.IsNaN(d1) && T.IsNaN(d2)) || d1.CloseTo(d2, epsilon);
}
