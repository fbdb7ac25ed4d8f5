/*
 * Exposes EqualsHelper's array equality and hashing as an IEqualityComparer<T[]>, which can only
 * be obtained through Create.
 */
namespace Ralnonor.Licensing.Utilities.Common.EqualityComparer;

public class ArrayComparer<T> : IEqualityComparer<T[]>
{
	private ArrayComparer() { }

	public static ArrayComparer<T> Create() => new();

	public bool Equals(T[]? t1, T[]? t2) => EqualsHelper.Create().Compare(t1, t2).Result;
	public int GetHashCode(T[] obj) => EqualsHelper.GetHashCode(obj);
}
