/*
 * Wraps an ImmutableArray so a sequence can serve as a value-typed key: comparison orders element
 * by element through OrderingHelper, and equality compares elements after a quick reject on lazily
 * computed hashes. The default struct has no Lazy, so its hash reads as 0, and a key with default
 * content equals only another key with default content.
 */
using System.Collections;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using Ralnonor.Licensing.Utilities.Common;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Collection
{
    /// <summary>
    /// 大小比較可能な配列
    /// </summary>
    [SuppressMessage("ReSharper", "StaticMemberInGenericType")]
    public readonly struct ImmutableArrayKey<T> : IReadOnlyList<T>, IComparable<ImmutableArrayKey<T>>, IComparable, IEquatable<ImmutableArrayKey<T>> where T: IComparable
    {
        private readonly ImmutableArray<T> content;

        //遅延させないとdefaultコンストラクタでnullになる
        private readonly Lazy<int> hashCode;

        public ImmutableArray<T> Content => content;

        public ImmutableArrayKey(ImmutableArray<T> content) : this()
        {
            this.content = content;
            // Struct copies share this Lazy, so the hash is computed at most once per constructed
            // key.
            hashCode = new Lazy<int>(() => EqualsHelper.GetHashCodeEnumerable(content));
        }

        public ImmutableArrayKey(IEnumerable<T> content) : this(content.ToImmutableArraySafe())
        {
        }

        public ImmutableArrayKey(params T[] content) : this(content.ToImmutableArraySafe())
        {
        }

        public static ImmutableArrayKey<T> Empty() => new ImmutableArrayKey<T>(Array.Empty<T>());

        public T this[int index] => Content[index];

        /// <summary>
        /// Only indices at or past the end yield default; a negative index still goes to the array.
        /// </summary>
        public T GetOrDefault(int index) => index >= Content.Length ? default : Content[index];

        /// <summary>
        /// Both operators build a new key from the enumerated elements, for example [1,2] | 3 gives
        /// [1,2,3]; the operands are left unchanged.
        /// </summary>
        public static ImmutableArrayKey<T> operator |(ImmutableArrayKey<T> key, T item) => new ImmutableArrayKey<T>(key.Append(item));
        public static ImmutableArrayKey<T> operator |(ImmutableArrayKey<T> key1, ImmutableArrayKey<T> key2) => new ImmutableArrayKey<T>(key1.Concat(key2));

        public int Count => Content.Length;

        public bool IsEmpty => Content.IsEmpty();

        public int CompareTo(ImmutableArrayKey<T> other) => OrderingHelper.OrderCollection(Content, other.Content);

        public bool Equals(ImmutableArrayKey<T> other)
        {
            if (Content.IsDefault)
            {
                if (other.Content.IsDefault) return true;
            }
            if (Content.IsDefault || other.Content.IsDefault) return false;
            // The hash shortcut is used only when both hashes already exist, so Equals never
            // forces one to be computed.
            if (hashCode.IsValueCreated && other.hashCode.IsValueCreated &&
                hashCode.Value != other.hashCode.Value) return false;
            return EqualsHelper.EqualCollection<T>(Content, other.Content);
        }

        /// <summary>
        /// The argument is cast unchecked, so anything but an ImmutableArrayKey, including null,
        /// throws.
        /// </summary>
        public int CompareTo(object other) => CompareTo((ImmutableArrayKey<T>)other);

        public IEnumerator<T> GetEnumerator() => Content.Cast<T>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override bool Equals(object obj) => (obj is ImmutableArrayKey<T>) && Equals((ImmutableArrayKey<T>)obj);

        public override int GetHashCode() => hashCode?.Value ?? 0;

        public static bool operator ==(ImmutableArrayKey<T> left, ImmutableArrayKey<T> right) => left.Equals(right);
        public static bool operator !=(ImmutableArrayKey<T> left, ImmutableArrayKey<T> right) => !(left == right);

        public override string ToString() => Content.ToStringPretty();
    }

    public static class ImmutableArrayKeyExtentions
    {
        public static ImmutableArrayKey<T> ToImmutableArrayKey<T>(this IEnumerable<T> enumerable) where T : IComparable => new ImmutableArrayKey<T>(enumerable.ToArray());
        /// <summary>
        /// Sorting first makes keys from the same elements in any order equal: {3,1,2} and {2,3,1}
        /// both give [1,2,3].
        /// </summary>
        public static ImmutableArrayKey<T> ToImmutableArrayKeyOrdered<T>(this IEnumerable<T> enumerable) where T : IComparable => new ImmutableArrayKey<T>(enumerable.OrderBy(i => i).ToArray());

        public static ImmutableArrayKey<T> ToImmutableArrayKey<T>(this T[] array) where T : IComparable
            => new ImmutableArrayKey<T>(array);
    }
}
