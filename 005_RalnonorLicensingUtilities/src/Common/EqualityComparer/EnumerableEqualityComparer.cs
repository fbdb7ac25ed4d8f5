/*
 * Sequence comparers that hand the element work to EqualsHelper. The non-generic one picks the
 * most specific helper both inputs support, IList before ICollection before plain enumeration; the
 * generic one only adds a count check for collections. Elements and hashes are judged by the
 * underlying comparer given at construction.
 */
using System.Collections;
using Ralnonor.Licensing.Utilities.Collection;

namespace Ralnonor.Licensing.Utilities.Common.EqualityComparer;

public class EnumerableEqualityComparer : IEqualityComparer, IEqualityComparer<IEnumerable>
{
    public static readonly EnumerableEqualityComparer Default = new(null);
    
    private readonly IEqualityComparer underlyingComparer;

    public EnumerableEqualityComparer(IEqualityComparer underlyingComparer)
    {
        this.underlyingComparer = underlyingComparer;
    }
    
    public bool Equals(IEnumerable x, IEnumerable y)
    {
        // Both inputs must be lists to use the list helper; a list compared with a non-list drops
        // to the collection or enumerable path.
        if (x is IList xList && y is IList yList)
        {
            return EqualsHelper.EqualList(xList, yList, underlyingComparer);
        }
        
        if (x is ICollection xCollection && y is ICollection yCollection)
        {
            return EqualsHelper.EqualCollection(xCollection, yCollection, underlyingComparer);
        }

        return EqualsHelper.EqualEnumerable(x, y, underlyingComparer);
    }
        
    public int GetHashCode(IEnumerable enumerable)
    {
        return EqualsHelper.GetHashCodeEnumerable(enumerable, underlyingComparer);
    }

    public new bool Equals(object x, object y)
    {
        // The casts throw InvalidCastException for objects that are not sequences; nulls pass
        // through as null.
        return Equals((IEnumerable)x, (IEnumerable)y);
    }
    
    public int GetHashCode(object obj)
    {
        return GetHashCode((IEnumerable) obj);
    }
}

public class EnumerableEqualityComparer<T, TEnumerable> : IEqualityComparer<TEnumerable> 
    where TEnumerable : IEnumerable<T>
{
    public static readonly EnumerableEqualityComparer<T, TEnumerable> Default = new(null);
    
    private readonly IEqualityComparer<T> underlyingComparer;

    public EnumerableEqualityComparer(IEqualityComparer<T> underlyingComparer)
    {
        this.underlyingComparer = underlyingComparer;
    }
    
    public bool Equals(TEnumerable x, TEnumerable y)
    {
        if (x is ICollection xCollection && y is ICollection yCollection)
        {
            // Differing counts settle the result without enumerating either sequence.
            if (xCollection.Count != yCollection.Count)
            {
                return false;
            }
        }
            
        return EqualsHelper.EqualEnumerable(x, y, underlyingComparer);
    }
        
    public int GetHashCode(TEnumerable enumerable)
    {
        return EqualsHelper.GetHashCodeEnumerable(enumerable, underlyingComparer);
    }
}
