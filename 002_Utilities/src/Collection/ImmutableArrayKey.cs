/*
 * Wraps an ImmutableArray as a value with element-wise equality, ordering and a cached hash, so
 * sequences can serve as dictionary or set keys and can be sorted. The constructor creates a Lazy
 * that computes the hash once on first request, and Equals reuses it to reject mismatches cheaply.
 * A default ImmutableArray is kept as a distinct default state: it has length 0 and enumerates as
 * empty, but it equals only another default key. The extensions build keys from spans, sequences
 * and arrays, and collection expressions use the span overload as their builder.
 */
using System.Collections.Immutable;
using JetBrains.Annotations;
using System.Runtime.CompilerServices;
using Utilities.Common;
using Utilities.Comparator.Equality;
using Utilities.Precondition;
using Utilities.Strings;

namespace Utilities.Collection;

[CollectionBuilder(typeof(ImmutableArrayKeyExtentions), nameof(ImmutableArrayKeyExtentions.ToImmutableArrayKey))]
public readonly struct ImmutableArrayKey<T> : IReadOnlyList<T>, IComparable<ImmutableArrayKey<T>>, IEquatable<ImmutableArrayKey<T>>
    where T : IComparable
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ImmutableArray<T> content;
    public ImmutableArray<T> Content => content;

    /// <summary>
    /// In a default(ImmutableArrayKey&lt;T&gt;) created without a constructor this field is null,
    /// which is why GetHashCode falls back to 0 through the null-conditional access.
    /// </summary>
    private readonly Lazy<int> hashCode;

#pragma warning disable 8618
    public ImmutableArrayKey(ImmutableArray<T> content)
#pragma warning restore 8618
    {
        this.content = content;
        // A default content array is hashed as empty, so it gets the same hash as an empty array
        // even though Equals keeps the two apart.
        hashCode = new Lazy<int>(() =>
            EqualsHelper.GetHashCodeEnumerable((content.IsDefault ? ImmutableArray<T>.Empty : content)!));
    }

    public ImmutableArrayKey(IEnumerable<T> content) : this(content.ToImmutableArraySafe())
    {
    }

    public ImmutableArrayKey(params T[] content) : this(content.ToImmutableArraySafe()) { }

    public static ImmutableArrayKey<T> Empty() => new(Array.Empty<T>());

    public T this[int index]
    {
        get => Content[index];
    }
    public T GetOrDefault(int index)
    {
        // Returns default(T) for a default key, or for an index at or past the end, instead of
        // throwing.
        return IsDefault || index >= Content.Length ? default : Content[index];
    }

    public T[]? ToArray() => IsDefault ? null : Content.ToArray();
    public ReadOnlySpan<T> AsSpan() => IsDefault ? default : Content.AsSpan();



    /// <summary>
    /// Both operators build a new key by enumerating the operands, so a default operand contributes
    /// no items.
    /// </summary>
    public static ImmutableArrayKey<T> operator |(ImmutableArrayKey<T> key, T item) => new(key.Append(item));
    public static ImmutableArrayKey<T> operator |(ImmutableArrayKey<T> key1, ImmutableArrayKey<T> key2) => new(key1.Concat(key2));


    public static implicit operator ImmutableArrayKey<T>(T[] array) => new(array);
    public static implicit operator ImmutableArrayKey<T>(ImmutableArray<T> array) => new(array);


    public int Length => IsDefault ? 0 : Content.Length;
    int IReadOnlyCollection<T>.Count => Length;
        
    public bool IsEmpty => Content.IsEmpty();
    public bool IsDefault => Content.IsDefault;
    public bool IsDefaultOrEmpty => Content.IsDefaultOrEmpty;


    public int CompareTo(ImmutableArrayKey<T> other) => OrderingHelper.OrderCollection(Content, other.Content);

    public bool Equals(ImmutableArrayKey<T> other)
    {
        if (IsDefault && other.IsDefault) return true;
        if (IsDefault || other.IsDefault) return false;

        // Hashes are compared only when both are already computed, so Equals never forces the Lazy
        // to evaluate; matching hashes still fall through to the element-wise comparison.
        if (hashCode.IsValueCreated && other.hashCode.IsValueCreated)
        {
            if (hashCode.Value != other.hashCode.Value) return false;
        }

        return EqualsHelper.EqualCollection<T>(Content, other.Content);
    }

    public int CompareTo(object? other) => CompareTo((ImmutableArrayKey<T>)other!);
    public IEnumerator<T> GetEnumerator() => (IsDefault ? Enumerable.Empty<T>() : Content.Cast<T>()).GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    public override bool Equals(object? obj) => obj is ImmutableArrayKey<T> key && Equals(key);
    public override int GetHashCode() => hashCode?.Value ?? 0;

    public static bool operator ==(ImmutableArrayKey<T> left, ImmutableArrayKey<T> right) => left.Equals(right);
    public static bool operator !=(ImmutableArrayKey<T> left, ImmutableArrayKey<T> right) => !(left == right);

    public override string ToString() => IsDefault ? "<<default>>" : Content.ToStringEnumerable();
}


public static class ImmutableArrayKeyExtentions
{
    [Pure]
    public static ImmutableArrayKey<T> ToImmutableArrayKey<T>(this ReadOnlySpan<T> span) where T : IComparable => new(span.ToImmutableArray());

    [Pure]
    public static ImmutableArrayKey<T> ToImmutableArrayKey<T>(this IEnumerable<T> enumerable) where T : IComparable => new(enumerable.ToImmutableArray());

    [Pure]
    public static ImmutableArrayKey<T> ToImmutableArrayKeyOrdered<T>(this IEnumerable<T> enumerable) where T : IComparable =>
        new(enumerable.OrderBy(i => i).ToImmutableArray());

    [Pure]
    public static ImmutableArrayKey<T> ToImmutableArrayKey<T>(this T[] array) where T : IComparable => new(array);
}
