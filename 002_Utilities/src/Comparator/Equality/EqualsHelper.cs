using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Utilities.Common;
using Utilities.Comparator.Equality.EqualityComparer;

// ReSharper disable MethodTooLong

namespace Utilities.Comparator.Equality;

/// <summary>
/// Provides convenient methods to compare two instances for equality.
/// Can be chained with <see cref="Compare{T}"/> method, as well as queried via <see cref="Result"/> property.
/// </summary>
public abstract class EqualsHelper
{
    /// <summary>
    /// Shared fallback comparer for every helper that is not given one.
    /// </summary>
    private static readonly DynamicEqualityComparer dynamicComparer = DynamicEqualityComparer.Default;

    /// <summary>
    /// Creates the <see cref="EqualsHelper"/> instance.
    /// </summary>
    public static EqualsHelper Create() => EqualEqualsHelper.Instance;

    #region Generic Equal

    /// <summary>
    /// Determines if these instances are equal with provided <paramref name="equalityComparer"/> or, if not provided, with <see cref="DynamicEqualityComparer"/>.
    /// </summary>
    public static bool Equal(object? obj1, object? obj2, IEqualityComparer? equalityComparer = null)
        => (equalityComparer ?? dynamicComparer).Equals(obj1, obj2);

    /// <summary>
    /// Determines if these instances are equal with provided <paramref name="equalityComparer"/>
    /// or, if not provided, with <see cref="BaselineComparer{T}"/>.
    /// If <see cref="BaselineComparer{T}"/> is unaccessible, uses <paramref name="backupComparer"/> or, if not provided, <see cref="DynamicEqualityComparer"/>.
    /// </summary>
    public static bool Equal<T>(T? obj1, T? obj2, IEqualityComparer<T>? equalityComparer = null, IEqualityComparer? backupComparer = null)
    {
        // When T has no baseline comparer, equality falls back to the untyped dynamic path, which
        // compares collections by content.
        equalityComparer ??= BaselineComparer<T>.EqualityComparer;
        if (equalityComparer is null)
        {
            backupComparer ??= dynamicComparer;
            return backupComparer.Equals(obj1, obj2);
        }

        return equalityComparer.Equals(obj1, obj2);
    }

    #endregion
    #region Known Types

    /// <summary>
    /// Determines if these enumerables are equal with provided <paramref name="equalityComparer"/> or, if not provided, with <see cref="DynamicEqualityComparer"/>.
    /// </summary>
    public static bool EqualEnumerable(IEnumerable? obj1, IEnumerable? obj2, IEqualityComparer? equalityComparer = null)
    {
        if (obj1 is null && obj2 is null) return true;
        if (obj1 is null || obj2 is null) return false;
        equalityComparer ??= dynamicComparer;
        // Enumerators are walked in lockstep, so element order matters.
        var enm1 = obj1.GetEnumerator();
        var enm2 = obj2.GetEnumerator();
        while (true)
        {
            var next1 = enm1.MoveNext();
            var next2 = enm2.MoveNext();
            // One sequence ended before the other, so the lengths differ.
            if (next1 != next2) return false;
            // Both sequences ended together with every element equal.
            if (!next1) return true;

            var current1 = enm1.Current;
            var current2 = enm2.Current;
            if (!equalityComparer.Equals(current1, current2)) return false;
        }
    }

    /// <summary>
    /// Determines if these collections are equal with provided <paramref name="equalityComparer"/> or, if not provided, with <see cref="DynamicEqualityComparer"/>.
    /// </summary>
    public static bool EqualCollection(ICollection? obj1, ICollection? obj2, IEqualityComparer? equalityComparer = null)
    {
        if (obj1 is null && obj2 is null) return true;
        if (obj1 is null || obj2 is null) return false;
        // Differing counts are rejected before any element is enumerated.
        return obj1.Count == obj2.Count && EqualEnumerable(obj1, obj2, equalityComparer);
    }

    /// <summary>
    /// Determines if these lists are equal with provided <paramref name="equalityComparer"/> or, if not provided, with <see cref="DynamicEqualityComparer"/>.
    /// </summary>
    public static bool EqualList(IList? obj1, IList? obj2, IEqualityComparer? equalityComparer = null)
    {
        if (obj1 is null && obj2 is null) return true;
        if (obj1 is null || obj2 is null) return false;
        equalityComparer ??= dynamicComparer;
        if (obj1.Count != obj2.Count) return false;
        for (int i = 0; i < obj1.Count; i++)
        {
            if (!equalityComparer.Equals(obj1![i], obj2![i])) return false;
        }

        return true;
    }

    /// <summary>
    /// Determines if these arrays are equal with provided <paramref name="equalityComparer"/> or, if not provided, with <see cref="DynamicEqualityComparer"/>.
    /// </summary>
    public static bool EqualArray(Array? obj1, Array? obj2, IEqualityComparer? equalityComparer = null)
    {
        if (obj1 is null && obj2 is null) return true;
        if (obj1 is null || obj2 is null) return false;
        // Rank and every dimension length must match; otherwise a 2x3 and a 3x2 array, both
        // holding 6 items, would compare element by element as equal.
        if (obj1.Rank != obj2.Rank) return false;
        for (var i = 0; i < obj1.Rank; i++)
        {
            if (obj1.GetLength(i) != obj2.GetLength(i)) return false;
        }

        // Elements are then compared in flattened row-major order.
        return EqualEnumerable(obj1, obj2, equalityComparer);
    }

    #endregion
    #region Generic

    /// <summary>
    /// Determines if these collections are equal with provided <paramref name="equalityComparer"/>
    /// or, if not provided, with <see cref="BaselineComparer{T}"/>.
    /// If <see cref="BaselineComparer{T}"/> is unaccessible, uses <paramref name="backupComparer"/> or, if not provided, <see cref="DynamicEqualityComparer"/>.
    /// </summary>
    public static bool EqualCollection<T>(IReadOnlyCollection<T>? obj1, IReadOnlyCollection<T>? obj2, IEqualityComparer<T>? equalityComparer = null, IEqualityComparer? backupComparer = null)
    {
        if (obj1 is null && obj2 is null) return true;
        if (obj1 is null || obj2 is null) return false;
        return obj1.Count == obj2.Count && EqualEnumerable(obj1, obj2, equalityComparer, backupComparer);
    }

    /// <summary>
    /// Determines if these enumerables are equal with provided <paramref name="equalityComparer"/>
    /// or, if not provided, with <see cref="BaselineComparer{T}"/>.
    /// If <see cref="BaselineComparer{T}"/> is unaccessible, uses <paramref name="backupComparer"/> or, if not provided, <see cref="DynamicEqualityComparer"/>.
    /// </summary>
    public static bool EqualEnumerable<T>(IEnumerable<T>? obj1, IEnumerable<T>? obj2, IEqualityComparer<T>? equalityComparer = null, IEqualityComparer? backupComparer = null)
    {
        if (obj1 is null && obj2 is null) return true;
        if (obj1 is null || obj2 is null) return false;
        equalityComparer ??= BaselineComparer<T>.EqualityComparer;
        // Without a typed comparer, the untyped overload applies the backup comparer or the
        // dynamic one.
        if (equalityComparer is null) return EqualEnumerable(obj1, obj2, backupComparer);
        return obj1.SequenceEqual(obj2, equalityComparer);
    }

    #endregion
    #region Dictionary

    /// <summary>
    /// Determines if these enumerables, while being unordered, are equal with provided <paramref name="equalityComparer"/> or, if not provided, with <see cref="DynamicEqualityComparer"/>.
    /// </summary>
    public static bool EqualUnordered(IEnumerable? obj1, IEnumerable? obj2, IEqualityComparer? equalityComparer = null)
    {
        if (obj1 is null && obj2 is null) return true;
        if (obj1 is null || obj2 is null) return false;
        equalityComparer ??= dynamicComparer;
        // Wrapping the comparer lets the dictionary group elements by the chosen equality instead
        // of reference.
        EqualityComparerWrapper<object> dictionaryEqualityComparer = new EqualityComparerWrapper<object>(equalityComparer);
        // Counts occurrences so duplicates must match in number: [a, a, b] against [a, b, b]
        // fails.
        Dictionary<object, Container<int>> counters = new Dictionary<object, Container<int>>(dictionaryEqualityComparer!);
        int nulls = 0;
        foreach (var value in obj1)
        {
            // Null elements are counted apart, since a dictionary takes no null key.
            if (value is null) nulls++;
            else Container<int>.GetOrAdd(counters, value).Item++;
        }

        foreach (var value in obj2)
        {
            if (value is null)
            {
                nulls--;
                continue;
            }
            if (!counters.TryGetValue(value, out var counter)) return false;
            counter.Item--;
            // A negative count means obj2 holds more copies of a value than obj1.
            if (counter.Item < 0) return false;
        }

        foreach (var counter in counters.Values)
        {
            // A leftover positive count means obj1 held copies that obj2 lacked.
            if (counter.Item != 0) return false;
        }

        return nulls == 0;
    }

    /// <summary>
    /// Determines if these enumerables, while being unordered, are equal with provided <paramref name="equalityComparer"/>
    /// or, if not provided, with <see cref="BaselineComparer{T}"/>.
    /// If <see cref="BaselineComparer{T}"/> is unaccessible, uses <paramref name="backupComparer"/> or, if not provided, <see cref="DynamicEqualityComparer"/>.
    /// </summary>
    public static bool EqualUnordered<T>(IEnumerable<T>? obj1, IEnumerable<T>? obj2, IEqualityComparer<T>? equalityComparer = null, IEqualityComparer? backupComparer = null)
    {
        if (obj1 is null && obj2 is null) return true;
        if (obj1 is null || obj2 is null) return false;
        equalityComparer ??= BaselineComparer<T>.EqualityComparer!;
        if (equalityComparer is null) return EqualUnordered(obj1, obj2, backupComparer);
        // Same counting scheme as the untyped overload, but with a typed key comparer.
        Dictionary<T, Container<int>> counters = new Dictionary<T, Container<int>>(equalityComparer);
        int nulls = 0;
        foreach (var value in obj1)
        {
            if (value is null) nulls++;
            else Container<int>.GetOrAdd(counters, value).Item++;
        }

        foreach (var value in obj2)
        {
            if (value is null)
            {
                nulls--;
                continue;
            }
            if (!counters.TryGetValue(value, out var counter)) return false;
            counter.Item--;
            if (counter.Item < 0) return false;
        }

        foreach (var counter in counters.Values)
        {
            if (counter.Item != 0) return false;
        }

        return nulls == 0;
    }

    #endregion
    #region GetHashCode

    /// <summary>
    /// Gets hashcode of <paramref name="objects"/>
    /// </summary>
    public static int GetHashCode(params object[]? objects)
        => dynamicComparer.GetHashCode(objects);

    /// <summary>
    /// Gets hashcode of <paramref name="objects"/>
    /// </summary>
    public static int GetHashCode<T>(params T[]? objects)
        => GetHashCodeEnumerable(objects);

    /// <summary>
    /// Gets hashcode of <paramref name="enumerable"/>
    /// </summary>
    public static int GetHashCodeEnumerable<T>(IEnumerable<T>? enumerable, IEqualityComparer<T>? equalityComparer = null, IEqualityComparer? backupComparer = null)
    {
        if (enumerable is null) return 0;
        equalityComparer ??= BaselineComparer<T>.EqualityComparer;
        // Without a typed comparer, hashing is delegated to the untyped overload so it stays
        // consistent with the equality fallback.
        if (equalityComparer is null) return GetHashCodeEnumerable(enumerable, backupComparer);
        // Polynomial hash, order-sensitive: for element hashes 2 then 3 the result is
        // ((1*31+2)*31)+3 = 1026. Overflow wraps silently in an unchecked context. An empty
        // sequence hashes to 1, a null one to 0.
        int hashCode = 1;
        foreach (var e in enumerable)
        {
            hashCode *= 31;
            hashCode += equalityComparer.GetHashCode(e!);
        }

        return hashCode;
    }

    /// <summary>
    /// Gets hashcode of <paramref name="enumerable"/> with provided <paramref name="equalityComparer"/> or, if not provided, with <see cref="DynamicEqualityComparer"/>.
    /// </summary>
    public static int GetHashCodeEnumerable(IEnumerable? enumerable, IEqualityComparer? equalityComparer = null)
    {
        if (enumerable is null) return 0;
        equalityComparer ??= dynamicComparer;
        int hashCode = 1;
        foreach (var e in enumerable)
        {
            hashCode *= 31;
            hashCode += equalityComparer.GetHashCode(e);
        }

        return hashCode;
    }

    /// <summary>
    /// Gets hashcode of the <paramref name="tuple"/> by summing hashcodes of all components together.
    /// You can either provide the <paramref name="equalityComparer"/> or leave it to default <see cref="DynamicEqualityComparer"/>.
    /// </summary>
    public static int GetHashCodeTuple(ITuple tuple, IEqualityComparer? equalityComparer = null)
    {
        equalityComparer ??= dynamicComparer;
        // Same 31-multiplier scheme as for enumerables; components are combined by position, not
        // simply summed.
        var hashCode = 1;
        for (var i = 0; i < tuple.Length; i++)
        {
            hashCode *= 31;
            hashCode += equalityComparer.GetHashCode(tuple[i]);
        }

        return hashCode;
    }

    /// <summary>
    /// Gets hashcode of <paramref name="obj"/>
    /// </summary>
    public static int GetHashCodeSingle<T>(T? obj, IEqualityComparer<T>? equalityComparer = null, IEqualityComparer? backupComparer = null)
    {
        // Null hashes to 0, matching the other helpers.
        if (obj is null) return 0;
        equalityComparer ??= BaselineComparer<T>.EqualityComparer;
        if (equalityComparer is null)
        {
            backupComparer ??= dynamicComparer;
            return backupComparer.GetHashCode(obj!);
        }

        return equalityComparer.GetHashCode(obj);
    }

    #endregion

    /// <summary>
    /// Gets the latest result of the comparison.
    /// </summary>
    public abstract bool Result { get; }

    /// <summary>
    /// Checks if <paramref name="obj1"/> and <paramref name="obj2"/> are equal with the provided <paramref name="equalityComparer"/>
    /// or, if not provided, with <see cref="BaselineComparer{T}"/>.
    /// This method performs a logical AND-ing with <see cref="Result"/>.
    /// </summary>
    public abstract EqualsHelper Compare<T>(T? obj1, T? obj2, IEqualityComparer<T>? equalityComparer = null);

    #region Result Types

    /// <summary>
    /// Chained state while every comparison so far has been equal; the first mismatch switches to
    /// the not-equal state.
    /// </summary>
    private sealed class EqualEqualsHelper : EqualsHelper
    {
        public static readonly EqualsHelper Instance = new EqualEqualsHelper();

        public override EqualsHelper Compare<T>(T? obj1, T? obj2, IEqualityComparer<T>? equalityComparer)
            where T : default
            => Equal(obj1, obj2, equalityComparer) ? this : NotEqualEqualsHelper.Instance;

        public override bool Result => true;
    }

    private sealed class NotEqualEqualsHelper : EqualsHelper
    {
        public static readonly EqualsHelper Instance = new NotEqualEqualsHelper();

        /// <summary>
        /// Once unequal, later comparisons are skipped entirely.
        /// </summary>
        public override EqualsHelper Compare<T>(T? obj1, T? obj2, IEqualityComparer<T>? equalityComparer)
            where T : default
            => this;

        public override bool Result => false;
    }

    #endregion
}
