/*
 * LINQ-style extensions for unwrapping nullables, taking a symmetric difference, comparing
 * floating-point sequences element by element within a tolerance, and exposing one item or a
 * possibly default ImmutableArray as a sequence.
 */
using System.Numerics;
using JetBrains.Annotations;
using Utilities.Common;

namespace Utilities.Collection;

public static class EnumerableUtil
{
    public static IEnumerable<T> UnwrapNullable<T>(this IEnumerable<T?> enumerable) where T : struct => enumerable.Where(t => t.HasValue).Select(t => t.Value);

    /// <summary>
    /// Returns the items found in exactly one of the two inputs. first must not repeat an item,
    /// which the precondition on each Add checks, while second is deduplicated before use. Example:
    /// first {1, 2} and second {2, 3, 3} give {1, 3}; the result is a HashSet, so order is not
    /// kept.
    /// </summary>
    public static IEnumerable<T> Difference<T>(this IEnumerable<T> first, IEnumerable<T> second)
    {
        var delta = new HashSet<T>();
        foreach (var item in first)
        {
            Precondition.Preconditions.True(delta.Add(item), "delta.Add(item)");
        }

        foreach (var item in second.Distinct())
        {
            if (!delta.Add(item))
            {
                delta.Remove(item);
            }
        }

        return delta;
    }

    public static bool CloseTo<T>(this IEnumerable<T>? first, IEnumerable<T>? second, T epsilon)
        where T : IFloatingPointIeee754<T>
    {
        if (first is null && second is null) return true;
        if (first is null || second is null) return false;

        using var enumeratorFirst = first.GetEnumerator();
        using var enumeratorSecond = second.GetEnumerator();

        while (true)
        {
            var moveNextFirst = enumeratorFirst.MoveNext();
            var moveNextSecond = enumeratorSecond.MoveNext();
            // Sequences of different lengths are unequal, and both ending at the same step ends
            // the loop with true.
            if (moveNextFirst != moveNextSecond) return false;
            if (!moveNextFirst) break;
            if (!NumberUtil.CloseTo(enumeratorFirst.Current, enumeratorSecond.Current!, epsilon)) return false;
        }

        return true;
    }

    [Pure]
    public static IEnumerable<T> ToSingleEnumerable<T>(this T item) => new SingleEnumerable<T>(item);

    //workaround for https://github.com/dotnet/runtime/issues/71992
    public static IEnumerable<T> ToEnumerableSafe<T>(this System.Collections.Immutable.ImmutableArray<T> array) => 
        array.IsDefault? Enumerable.Empty<T>() : array;

}
