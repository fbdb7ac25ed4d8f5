using System.Runtime.CompilerServices;

namespace Utilities.Comparator.Equality.EqualityComparer;

/// <summary>
/// Checks for equality by reference without calling more <see cref="Equals(object?)"/>.
/// </summary>
public sealed class IdentityComparer<T> : IEqualityComparer<T>
    where T : class
{
    /// <summary>
    /// Instance of the comparer.
    /// </summary>
    public static readonly IdentityComparer<T> Instance = new IdentityComparer<T>();

    /// <inheritdoc />
    public bool Equals(T? left, T? right)
        => ReferenceEquals(left, right);

    /// <inheritdoc />
    public int GetHashCode(T value)
        => RuntimeHelpers.GetHashCode(value);
}
