/*
 * Wraps a comparison lambda as both a generic and a non-generic comparer; the non-generic overload
 * casts both arguments to T.
 */
using System.Collections;

namespace Ralnonor.Licensing.Utilities.Common.Ordering;

public class Ordering<T>(Func<T, T, int> lambda) : IComparer<T>, IComparer
{
	public int Compare(T x, T y) => lambda.Invoke(x, y);
	public int Compare(object? x, object? y) => Compare((T)x!, (T)y!);
}
