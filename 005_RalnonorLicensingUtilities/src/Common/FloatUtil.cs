using System.Numerics;

namespace Ralnonor.Licensing.Utilities.Common;

public static class FloatUtil
{
    /// <summary>
    /// The largest absolute difference between elements at the same index; NaN when the lengths
    /// differ.
    /// </summary>
    public static T Delta<T>(ReadOnlySpan<T> value, ReadOnlySpan<T> match) where T : IBinaryFloatingPointIeee754<T>
    {
        if (value.Length != match.Length) return T.NaN;
        var delta = T.Zero;
        for (var i = 0; i < value.Length; i++) delta = T.Max(delta, T.Abs(value[i] - match[i]));
        return delta;
    }
}
