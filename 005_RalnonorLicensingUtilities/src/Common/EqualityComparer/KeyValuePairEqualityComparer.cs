/*
 * Compares any pair-like object by reading its Key and Value properties through reflection and
 * judging each with the underlying comparer; DynamicEqualityComparer routes KeyValuePair instances
 * here.
 */
using System.Collections;

namespace Ralnonor.Licensing.Utilities.Common.EqualityComparer;

public class KeyValuePairEqualityComparer : IEqualityComparer
{
    private readonly IEqualityComparer underlyingComparer;

    public KeyValuePairEqualityComparer(IEqualityComparer underlyingComparer)
    {
        this.underlyingComparer = underlyingComparer;
    }
    
    public new bool Equals(object x, object y)
    {
        (object xKey, object xValue) = Deconstruct(x);
        (object yKey, object yValue) = Deconstruct(y);

        return underlyingComparer.Equals(xKey, yKey) && underlyingComparer.Equals(xValue, yValue);
    }

    public int GetHashCode(object obj)
    {
        (object objKey, object objValue) = Deconstruct(obj);

        // The key and value are each hashed by the underlying comparer, as Equals compares them.
        return EqualsHelper.GetHashCodeTuple((objKey, objValue), underlyingComparer);
    }

    private static (object key, object value) Deconstruct(object pair)
    {
        // pair must be non-null, since GetType throws on null; a type lacking a Key or Value
        // property reads that part as null.
        Type type = pair.GetType();
        object key = type.GetProperty("Key")?.GetValue(pair);
        object value = type.GetProperty("Value")?.GetValue(pair);

        return (key, value);
    }
}
