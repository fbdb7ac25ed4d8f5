/*
 * Adapts a non-generic IEqualityComparer, such as DynamicEqualityComparer, to IEqualityComparer<T>
 * so it can key generic dictionaries and sets; value-type arguments are boxed on each call.
 */
using System.Collections;

namespace Ralnonor.Licensing.Utilities.Common.EqualityComparer;

public class EqualityComparerWrapper<T> : IEqualityComparer<T>
{
    private readonly IEqualityComparer underlyingComparer;

    public EqualityComparerWrapper(IEqualityComparer underlyingComparer)
    {
        this.underlyingComparer = underlyingComparer;
    }

    public bool Equals(T x, T y)
    {
        return underlyingComparer.Equals(x, y);
    }
    
    public int GetHashCode(T obj)
    {
        return underlyingComparer.GetHashCode(obj);
    }
}
