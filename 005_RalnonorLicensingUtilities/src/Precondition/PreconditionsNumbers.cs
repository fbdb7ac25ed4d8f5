using System.Diagnostics;
using System.Numerics;
using System.Runtime.CompilerServices;
using Ralnonor.Licensing.Utilities.Common;

namespace Ralnonor.Licensing.Utilities.Precondition;

/// <summary>
/// The numeric checks of Preconditions; each returns the value or fails through DoFail.
/// </summary>
public static partial class Preconditions
{
    [StackTraceHidden]
    public static T Positive<T>(T value, [CallerArgumentExpression(nameof(value))] object? errorMessage = null) where T : INumber<T>
    {
        // NaN is not positive.
        if (!(value > T.Zero)) DoFail($"{value} <= 0", errorMessage);
        return value;
    }
    [StackTraceHidden]
    public static T NotHigher<T>(T value, T match, [CallerArgumentExpression(nameof(value))] object? errorMessage = null) where T : IComparable<T>
    {
        if (value.CompareTo(match) > 0) DoFail($"{value} > {match}", errorMessage);
        return value;
    }
    [StackTraceHidden]
    public static T Lower<T>(T value, T match, [CallerArgumentExpression(nameof(value))] object? errorMessage = null) where T : IComparable<T>
    {
        if (value.CompareTo(match) >= 0) DoFail($"{value} >= {match}", errorMessage);
        return value;
    }

    /// <summary>
    /// Close when the difference is at most epsilon; NaN is close to nothing.
    /// </summary>
    private static bool IsCloseTo<T>(T value, T match, T epsilon) where T : IBinaryFloatingPointIeee754<T>
        => value.AlmostEqual(match, epsilon);
}
