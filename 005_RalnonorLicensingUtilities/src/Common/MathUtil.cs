/*
 * Extension methods that update a value in place through a ref receiver. ToMax and ToMin keep the
 * larger or smaller of the current and new values, and the nullable overloads treat null as unset
 * and take the new value. ToSingle checks that every value fed in is the same one, and DivRoundUp
 * divides with the result rounded up.
 */
using System;

namespace Ralnonor.Licensing.Utilities.Common;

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
    /// Records the first value, then reports whether each later value equals it; the stored value
    /// never changes after the first call. Starting from null, feeding 5 returns true, 5 again
    /// returns true, and 6 returns false with the value still 5.
    /// </summary>
    public static bool ToSingle(this ref int? value, int newValue)
    {
        if (value.HasValue)
        {
            return value.Value == newValue;
        }
        value = newValue;
        return true;
    }

    /// <summary>
    /// Uses exact == comparison, so NaN never matches, not even a stored NaN.
    /// </summary>
    public static bool ToSingle(this ref double? value, double newValue)
    {
        if (value.HasValue)
        {
            return value.Value == newValue;
        }
        value = newValue;
        return true;
    }

    /// <summary>
    /// Ceiling of a/b for positive operands. 10.DivRoundUp(4) is 13/4 = 3, and 8.DivRoundUp(4) is
    /// 11/4 = 2.
    /// </summary>
    public static int DivRoundUp(this int a, int b)
    {
        return (a + b - 1) / b;
    }
}
