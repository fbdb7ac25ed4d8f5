/*
 * Map applies a function to a present value or yields default(TTarget) for null, and ToOptional
 * turns false into null.
 */
namespace Utilities.Common;

public static class NullableUtil
{
	public static TTarget Map<T, TTarget>(this T? value, Func<T, TTarget> mapper)
		where T : struct
		=> value.HasValue ? mapper(value.Value) : default;

	public static bool? ToOptional(this bool value)
	{
		return value ? true : null;
	}
}
