/*
 * Orders key/value pairs of any generic instantiation by comparing keys, then values on a tie,
 * both through the supplied comparer.
 */
using System.Collections;

namespace Ralnonor.Licensing.Utilities.Common.Ordering;

public class KeyValuePairOrdering(IComparer underlyingComparer) : IComparer
{
	public int Compare(object? x, object? y)
	{
		var (keyX, valueX) = Deconstruct(x);
		var (keyY, valueY) = Deconstruct(y);
		var k = underlyingComparer.Compare(keyX, keyY);
		return k != 0 ? k : underlyingComparer.Compare(valueX, valueY);
	}

	/// <summary>
	/// Reads Key and Value by reflection on the boxed pair; a missing property yields null.
	/// </summary>
	private static (object? key, object? value) Deconstruct(object? pair)
	{
		var type = pair!.GetType();
		return (type.GetProperty(nameof(KeyValuePair<object, object>.Key))?.GetValue(pair),
				type.GetProperty(nameof(KeyValuePair<object, object>.Value))?.GetValue(pair));
	}
}
