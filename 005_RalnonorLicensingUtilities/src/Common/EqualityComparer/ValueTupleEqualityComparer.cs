/*
 * Compares ITuple values, which covers ValueTuple and Tuple, item by item with the underlying
 * comparer, and hashes them the same way through EqualsHelper.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace Ralnonor.Licensing.Utilities.Common.EqualityComparer;

public class ValueTupleEqualityComparer : IEqualityComparer, IEqualityComparer<ITuple>
{
    private readonly IEqualityComparer underlyingComparer;

    public ValueTupleEqualityComparer(IEqualityComparer underlyingComparer)
    {
        this.underlyingComparer = underlyingComparer;
    }
    
    public bool Equals(ITuple x, ITuple y)
    {
        // Two nulls are equal; a null against a tuple is not.
        if (x == null || y == null)
        {
            return x == y;
        }
        // Tuples of different arity differ before any item is compared, so (1, 2) never equals (1,
        // 2, 3).
        if (x.Length != y.Length)
        {
            return false;
        }

        for (var i = 0; i < x.Length; i++)
        {
            if (!this.underlyingComparer.Equals(x[i], y[i]))
            {
                return false;
            }
        }

        return true;
    }
        
    public int GetHashCode(ITuple obj)
    {
        // The hash uses the underlying comparer, as Equals does.
        return EqualsHelper.GetHashCodeTuple(obj, underlyingComparer);
    }

    public new bool Equals(object x, object y)
    {
        return Equals((ITuple)x, (ITuple)y);
    }
    
    public int GetHashCode(object obj)
    {
        return GetHashCode((ITuple) obj);
    }
}
