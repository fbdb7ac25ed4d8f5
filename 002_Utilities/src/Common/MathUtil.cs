/*
 * Updates ref variables in place to a running minimum or maximum, where a null nullable means no
 * value yet and takes the new value. Also provides a first-value consistency check and ceiling
 * division.
 */
namespace Utilities.Common;

public static class MathUtil
{
    public static void ToMax(this ref int value, int newValue)
    {
        value = Math.Max(value, newValue);
    }

    public static void ToMin(this ref int value, int newValue)
    {
        value = Math.Min(value, newValue);
    }

    public static void ToMax(this ref double value, double newValue)
    {
        // Math.Max and Math.Min return NaN when either double is NaN, so a stored NaN persists
        // through later updates.
        value = Math.Max(value, newValue);
    }

    public static void ToMin(this ref double value, double newValue)
    {
        value = Math.Min(value, newValue);
    }

    public static void ToMax(this ref double? value, double newValue)
    {
        if (value.HasValue)
        {
            value = Math.Max(value.Value, newValue);
        }
        else
        {
            value = newValue;
        }
    }

    public static void ToMin(this ref double? value, double newValue)
    {
        if (value.HasValue)
        {
            value = Math.Min(value.Value, newValue);
        }
        else
        {
            value = newValue;
        }
    }

    public static void ToMax(this ref int? value, int newValue)
    {
        if (value.HasValue)
        {
            value = Math.Max(value.Value, newValue);
        }
        else
        {
            value = newValue;
        }
    }

    public static void ToMax(this ref ulong? value, ulong newValue)
    {
        if (value.HasValue)
        {
            value = Math.Max(value.Value, newValue);
        }
        else
        {
            value = newValue;
        }
    }

    public static void ToMin(this ref ulong? value, ulong newValue)
    {
        if (value.HasValue)
        {
            value = Math.Min(value.Value, newValue);
        }
        else
        {
            value = newValue;
        }
    }

    /// <summary>
    /// Records the first value and then reports whether each later value matches it, without
    /// overwriting. For example, null then 4 returns true and stores 4, and a later 5 returns false
    /// while 4 stays.
    /// </summary>
    public static bool ToSingle(this ref int? value, int newValue)
    {
        if (value.HasValue)
            return value.Value == newValue;
        value = newValue;
        return true;
    }

    public static bool ToSingle(this ref double? value, double newValue)
    {
        // NaN never equals itself, so a stored NaN makes every later call return false.
        if (value.HasValue)
            return value.Value == newValue;
        value = newValue;
        return true;
    }

	/// <summary>
	/// Rounds the quotient up for positive b: 10 and 4 give (10 + 3) / 4 = 3, while 8 and 4 give 11
	/// / 4 = 2.
	/// </summary>
	public static int DivRoundUp(this int a, int b) => (a + b - 1) / b;
}
