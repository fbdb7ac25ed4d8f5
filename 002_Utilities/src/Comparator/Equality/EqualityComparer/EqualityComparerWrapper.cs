using System.Collections;

namespace Utilities.Comparator.Equality.EqualityComparer;

/// <summary>
/// Wraps <see cref="IEqualityComparer"/> as <see cref="IEqualityComparer{T}"/>
/// </summary>
/// <param name="underlyingComparer">The underlying <see cref="IEqualityComparer"/></param>
public class EqualityComparerWrapper<T>(IEqualityComparer underlyingComparer) : IEqualityComparer<T>
{
    /// <inheritdoc />
    public bool Equals(T? x, T? y) => underlyingComparer.Equals(x, y);
    
    /// <inheritdoc />
    public int GetHashCode(T obj) => underlyingComparer.GetHashCode(obj!);
}
