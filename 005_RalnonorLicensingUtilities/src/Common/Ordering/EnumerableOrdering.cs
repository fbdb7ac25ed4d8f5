/*
 * Orders sequences, both non-generic and generic. When both are ICollection their element counts
 * are compared first; otherwise the pair goes to OrderingHelper.OrderEnumerable with the supplied
 * element comparer.
 */
using System.Collections;

namespace Ralnonor.Licensing.Utilities.Common.Ordering;

public class EnumerableOrdering(IComparer? underlyingComparer) : IComparer, IComparer<IEnumerable>
{
	public static readonly EnumerableOrdering Default = new(null);

	public int Compare(IEnumerable? x, IEnumerable? y)
	{
		// A shorter collection sorts first whatever its content: [9] against [1, 2] gives -1
		// without looking at any element.
		if (x is ICollection xC && y is ICollection yC) if (xC.Count.CompareTo(yC.Count) is var d and not 0) return d;
		return OrderingHelper.OrderEnumerable(x!, y!, underlyingComparer!);
	}

	public int Compare(object? x, object? y) => Compare((IEnumerable?)x, (IEnumerable?)y);
}

public class EnumerableOrdering<T>(IComparer<T>? underlyingComparer) : IComparer<IEnumerable<T>>
{
	public static readonly EnumerableOrdering<T> Default = new(null);

	public int Compare(IEnumerable<T>? x, IEnumerable<T>? y)
	{
		if (x is ICollection xC && y is ICollection yC) if (xC.Count.CompareTo(yC.Count) is var d and not 0) return d;
		return OrderingHelper.OrderEnumerable(x!, y!, underlyingComparer!);
	}
}
