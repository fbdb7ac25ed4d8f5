/*
 * Floating-point comparisons within a tolerance, and clamping of a double into a range. CloseTo
 * uses a strict bound, while AlmostEqual's bound is inclusive.
 */
using System;
using Ralnonor.Licensing.Utilities.Precondition;

namespace Ralnonor.Licensing.Utilities.Common;

public static class NumberUtil
{
    /// <summary>
    /// A difference exactly equal to epsilon is not close.
    /// </summary>
    public static bool CloseTo(this double d1, double d2, double epsilon = 1E-09)
    {
        return Math.Abs(d1 - d2) < epsilon;
    }

    /// <summary>
    /// A difference up to and including epsilon counts as equal.
    /// </summary>
    public static bool AlmostEqual<T>(this T value, T other, T epsilon) where T : System.Numerics.IFloatingPointIeee754<T>
        => T.Abs(value - other) <= epsilon;

    /// <summary>
    /// min and max are passed to Preconditions.NotHigher first. A d below min then yields min and a
    /// d above max yields max, so 7.5 clamped to [0, 5] gives 5.
    /// </summary>
    public static double ToBounds(this double d, double min, double max)
    {
        Preconditions.NotHigher(min, max, "min");
        if (d < min)
        {
            return min;
        }
        if (d > max)
        {
            return max;
        }
        return d;
    }
}
