/*
 * Orders arbitrary objects by their run-time type. Identical references compare equal and null
 * sorts first. Values of the same type go to a specialised comparer for arrays, tuples, key/value
 * pairs and the listed list and dictionary types, with IComparable as the fallback. Those
 * comparers use this instance, or the supplied comparer, for their elements, so nested values
 * recurse through the same dispatch.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;

namespace Ralnonor.Licensing.Utilities.Common.Ordering;

public class DynamicOrdering : IComparer
{
	public static readonly IComparer Default = new DynamicOrdering(null);

	private readonly Dictionary<Type, IComparer> custom;

	public DynamicOrdering(IComparer? underlyingComparer)
	{
		underlyingComparer ??= this;
		var enumerableOrdering = new EnumerableOrdering(underlyingComparer);
		var keyValuePairOrdering = new KeyValuePairOrdering(underlyingComparer);
		var valueTupleOrdering = new ValueTupleOrdering(underlyingComparer);

		custom = new() {
			[typeof(Array)] = enumerableOrdering,
			[typeof(List<>)] = enumerableOrdering,
			[typeof(ImmutableArray<>)] = enumerableOrdering,
			[typeof(KeyValuePair<,>)] = keyValuePairOrdering,
			[typeof(Dictionary<,>)] = enumerableOrdering,
			[typeof(SortedDictionary<,>)] = enumerableOrdering,
			[typeof(ConcurrentDictionary<,>)] = enumerableOrdering,
			[typeof(ITuple)] = valueTupleOrdering,
		};
	}

	public int Compare(object? x, object? y)
	{
		if (ReferenceEquals(x, y)) return 0;
		if (x == null) return -1;
		if (y == null) return 1;
		if (x.GetType() != y.GetType()) return DoCompare(x, y);

		// A concrete array type such as int[] is never the Array key itself, so arrays are matched
		// by an is test rather than by a dictionary lookup.
		if (x is Array) return custom[typeof(Array)].Compare(x, y);
		// Tuples likewise, since no tuple's generic definition is the ITuple key.
		if (x is ITuple) return custom[typeof(ITuple)].Compare(x, y);

		var typeX = x.GetType();
		if (typeX.IsGenericType)
		{
			if (custom.TryGetValue(typeX.GetGenericTypeDefinition(), out var genericComparer))
				return genericComparer.Compare(x, y);
		}
		else if (custom.TryGetValue(typeX, out var comparer))
			return comparer.Compare(x, y);

		return DoCompare(x, y);
	}

	private static int DoCompare(object x, object y)
	{
		if (x is IComparable comparableX) return comparableX.CompareTo(y);
		// When only y is comparable, its result is negated so the sign still reads from x's side;
		// for example, y.CompareTo(x) = 1 returns -1.
		if (y is IComparable comparableY) return -comparableY.CompareTo(x);
		throw new InvalidOperationException("Failed to compare two elements.");
	}
}
