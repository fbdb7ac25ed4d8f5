/*
 * Compares tuples element by element with an injected non-generic comparer, through both the
 * generic and the object-based interfaces.
 */
namespace Utilities.Comparator.Equality.EqualityComparer;

using System.Collections;
using System.Runtime.CompilerServices;

public class ValueTupleEqualityComparer(IEqualityComparer underlyingComparer) : IEqualityComparer, IEqualityComparer<ITuple>
{
    private readonly IEqualityComparer underlyingComparer = underlyingComparer;

	public bool Equals(ITuple x, ITuple y)
	{
		// When either side is null, x == y on ITuple references is reference equality, so only two
		// nulls count as equal.
		if (x is null || y is null)
			return x == y;
		if (x.Length != y.Length)
			return false;

		for (var index = 0; index < x.Length; index++)
        {
			if (!underlyingComparer.Equals(x[index], y[index]))
				return false;
		}

		return true;
	}

	public int GetHashCode(ITuple obj)
    {
		// Items are hashed by the underlying comparer, as Equals compares them.
		return EqualsHelper.GetHashCodeTuple(obj, underlyingComparer);
	}

	public bool Equals(object? x, object? y)
	{
		// A non-tuple argument makes the cast throw InvalidCastException, while nulls pass through
		// to the null check.
		return Equals((ITuple)x, (ITuple)y);
	}

	public int GetHashCode(object obj)
	{
		return GetHashCode((ITuple)obj);
	}
}
