/*
 * Orders tuples through their ITuple view by passing them to OrderingHelper.Order together with
 * the supplied element comparer.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace Ralnonor.Licensing.Utilities.Common.Ordering;

public class ValueTupleOrdering(IComparer underlyingComparer) : IComparer, IComparer<ITuple>
{
	public int Compare(ITuple? x, ITuple? y) => OrderingHelper.Order(x!, y!, underlyingComparer!);
	public int Compare(object? x, object? y) => Compare((ITuple)x!, (ITuple)y!);
}
