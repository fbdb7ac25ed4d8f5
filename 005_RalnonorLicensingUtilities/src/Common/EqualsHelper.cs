/*
 * Static equality and hashing helpers over single values, sequences, lists, arrays, unordered bags
 * and tuples, plus a chainable two-state object that compares several fields in turn. Typed
 * overloads first try SmartComparers<T>.EqualityComparer. When that yields null they fall back to
 * the shared DynamicEqualityComparer, often by re-entering the matching non-generic overload.
 * Sequence hashes fold each item as hash*31+itemHash from a seed of 1, so they depend on order. A
 * chain starts from Create(), which returns the equal state. The first mismatch switches it to the
 * not-equal state, which ignores every later Compare.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Ralnonor.Licensing.Utilities.Common.EqualityComparer;

namespace Ralnonor.Licensing.Utilities.Common;

public abstract class EqualsHelper
{
	/// <summary>
	/// Shared fallback comparer, used whenever neither the caller nor SmartComparers supplies one.
	/// </summary>
	private static readonly IEqualityComparer dynamicComparer = DynamicEqualityComparer.Default;

	protected EqualsHelper()
	{
	}

	public abstract bool Result { get; }

	/// <summary>
	/// Starts a comparison chain. Create().Compare(a1, a2).Compare(b1, b2).Result is true only if
	/// every pair matched.
	/// </summary>
	public static EqualsHelper Create()
	{
		return EqualEqualsHelper.Instance;
	}

	public static bool Equal(object obj1, object obj2)
	{
		return dynamicComparer.Equals(obj1, obj2);
	}

	/// <summary>
	/// The caller's comparer is used first, then SmartComparers&lt;T&gt;, and only then the dynamic
	/// comparer on the boxed values.
	/// </summary>
	public static bool Equal<T>(T obj1, T? obj2, IEqualityComparer<T>? equalityComparer = null)
	{
		if (equalityComparer == null)
		{
			equalityComparer = SmartComparers<T>.EqualityComparer;
		}
		if (equalityComparer != null)
		{
			return equalityComparer.Equals(obj1, obj2);
		}
		return dynamicComparer.Equals(obj1, obj2);
	}

	public abstract EqualsHelper Compare<T>(T obj1, T? obj2, IEqualityComparer<T>? equalityComparer = null);

	/// <summary>
	/// Hashes the params array as a single object through the dynamic comparer. The generic
	/// overload below folds the items one by one instead.
	/// </summary>
	public static int GetHashCode(params object[] objects)
	{
		return dynamicComparer.GetHashCode(objects);
	}

	public static int GetHashCode<T>(params T[] objects)
	{
		return GetHashCodeEnumerable(objects, null);
	}

	/// <summary>
	/// Walks both sequences in lock step. A length mismatch shows when one enumerator ends before
	/// the other, and the loop stops at the first item pair the comparer rejects. Two empty
	/// sequences are equal. Enumerators that implement IDisposable are disposed on every exit.
	/// </summary>
	public static bool EqualEnumerable(IEnumerable obj1, IEnumerable obj2, IEqualityComparer? equalityComparer = null)
	{
		if (equalityComparer == null)
		{
			equalityComparer = dynamicComparer;
		}
		IEnumerator enumerator1 = obj1.GetEnumerator();
		IEnumerator enumerator2 = obj2.GetEnumerator();
		using IDisposable disposable = enumerator1 as IDisposable, disposable2 = enumerator2 as IDisposable;
		bool hasFirst;
		bool hasSecond;
		do
		{
			hasFirst = enumerator1.MoveNext();
			hasSecond = enumerator2.MoveNext();
			if (hasFirst != hasSecond)
			{
				return false;
			}
			if (!hasFirst)
			{
				return true;
			}
		}
		while (equalityComparer.Equals(enumerator1.Current, enumerator2.Current));
		return false;
	}

	/// <summary>
	/// Counts are compared first, so sequences of different length fail without being enumerated.
	/// </summary>
	public static bool EqualCollection(ICollection obj1, ICollection obj2, IEqualityComparer? equalityComparer = null)
	{
		if (obj1.Count == obj2.Count)
		{
			return EqualEnumerable(obj1, obj2, equalityComparer);
		}
		return false;
	}

	/// <summary>
	/// Compares by index. The counts must match before any element is read.
	/// </summary>
	public static bool EqualList(IList obj1, IList obj2, IEqualityComparer? equalityComparer = null)
	{
		if (equalityComparer == null)
		{
			equalityComparer = dynamicComparer;
		}
		if (obj1.Count != obj2.Count)
		{
			return false;
		}
		for (int i = 0; i < obj1.Count; i++)
		{
			if (!equalityComparer.Equals(obj1[i], obj2[i]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Two nulls are equal and one null is not. Rank and every dimension length must match: a 2x3
	/// array and a 3x2 array both hold six items but fail here. Items are then compared in the
	/// array's enumeration order.
	/// </summary>
	public static bool EqualArray(Array? obj1, Array? obj2, IEqualityComparer? equalityComparer = null)
	{
		if (obj1 == null && obj2 == null)
		{
			return true;
		}
		if (obj1 == null || obj2 == null)
		{
			return false;
		}
		if (obj1.Rank != obj2.Rank)
		{
			return false;
		}
		for (int i = 0; i < obj1.Rank; i++)
		{
			if (obj1.GetLength(i) != obj2.GetLength(i))
			{
				return false;
			}
		}
		return EqualEnumerable(obj1, obj2, equalityComparer);
	}

	public static bool EqualCollection<T>(IReadOnlyCollection<T> obj1, IReadOnlyCollection<T> obj2, IEqualityComparer<T>? equalityComparer = null)
	{
		if (obj1.Count == obj2.Count)
		{
			return EqualEnumerable(obj1, obj2, equalityComparer);
		}
		return false;
	}

	/// <summary>
	/// Null on both sides counts as equal, and null on one side as unequal. Without a typed
	/// comparer the sequences are compared through the non-generic overload with the dynamic
	/// comparer.
	/// </summary>
	public static bool EqualEnumerable<T>(IEnumerable<T>? obj1, IEnumerable<T>? obj2, IEqualityComparer<T>? equalityComparer = null)
	{
		if (obj1 == null || obj2 == null)
		{
			return obj1 == null && obj2 == null;
		}
		if (equalityComparer == null)
		{
			equalityComparer = SmartComparers<T>.EqualityComparer;
		}
		if (equalityComparer == null)
		{
			return EqualEnumerable((IEnumerable)obj1!, (IEnumerable)obj2!, null);
		}
		return obj1.SequenceEqual(obj2, equalityComparer);
	}

	/// <summary>
	/// Compares the two sequences as multisets. Each item of obj1 is counted in a dictionary keyed
	/// by the comparer, and each item of obj2 then decrements its count. A missing key or a count
	/// below zero fails early, and any nonzero count left over fails at the end. For {a,a,b}
	/// against {a,b,b} the counts start at a=2 and b=1, then go a→1, b→0, b→-1, which fails.
	/// </summary>
	public static bool EqualUnordered(IEnumerable obj1, IEnumerable obj2, IEqualityComparer? equalityComparer = null)
	{
		// EqualityComparerWrapper adapts the non-generic comparer to the typed key comparer that
		// the dictionary needs.
		Dictionary<object, Container<int>> dictionary = new Dictionary<object, Container<int>>(new EqualityComparerWrapper<object>(equalityComparer ?? dynamicComparer));
		// A dictionary takes no null key, so null items are counted in a box of their own.
		Container<int> nullCount = new Container<int>();
		foreach (object item in obj1)
		{
			(item == null ? nullCount : Container<int>.GetOrAdd(dictionary, item)).Item++;
		}
		foreach (object item in obj2)
		{
			Container<int> value = nullCount;
			if (item != null && !dictionary.TryGetValue(item, out value))
			{
				return false;
			}
			value.Item--;
			if (value.Item < 0)
			{
				return false;
			}
		}
		// The null box is checked along with the others, so the nulls must balance as well.
		foreach (Container<int> value in dictionary.Values.Append(nullCount))
		{
			if (value.Item != 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Uses the same counting scheme as the non-generic overload, keyed by the typed comparer.
	/// </summary>
	public static bool EqualUnordered<T>(IEnumerable<T> obj1, IEnumerable<T> obj2, IEqualityComparer<T>? equalityComparer = null)
	{
		if (equalityComparer == null)
		{
			equalityComparer = SmartComparers<T>.EqualityComparer;
		}
		if (equalityComparer == null)
		{
			return EqualUnordered((IEnumerable)obj1, (IEnumerable)obj2, null);
		}
		Dictionary<T, Container<int>> dictionary = new Dictionary<T, Container<int>>(equalityComparer);
		Container<int> nullCount = new Container<int>();
		foreach (T item in obj1)
		{
			(item == null ? nullCount : Container<int>.GetOrAdd(dictionary, item)).Item++;
		}
		foreach (T item in obj2)
		{
			Container<int> value = nullCount;
			if (item != null && !dictionary.TryGetValue(item, out value))
			{
				return false;
			}
			value.Item--;
			if (value.Item < 0)
			{
				return false;
			}
		}
		foreach (Container<int> value in dictionary.Values.Append(nullCount))
		{
			if (value.Item != 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Order-sensitive fold. For item hashes 5 and 7 the result is (1*31+5)*31+7 = 1123. An empty
	/// sequence gives 1 and null gives 0, so the two hash differently.
	/// </summary>
	public static int GetHashCodeEnumerable<T>(IEnumerable<T>? enumerable, IEqualityComparer<T>? equalityComparer = null)
	{
		if (enumerable == null)
		{
			return 0;
		}
		if (equalityComparer == null)
		{
			equalityComparer = SmartComparers<T>.EqualityComparer;
		}
		if (equalityComparer == null)
		{
			return GetHashCodeEnumerable((IEnumerable)enumerable, null);
		}
		int hash = 1;
		foreach (T item in enumerable)
		{
			hash *= 31;
			hash += equalityComparer.GetHashCode(item);
		}
		return hash;
	}

	public static int GetHashCodeEnumerable(IEnumerable? enumerable, IEqualityComparer? equalityComparer = null)
	{
		if (enumerable == null)
		{
			return 0;
		}
		if (equalityComparer == null)
		{
			equalityComparer = dynamicComparer;
		}
		int hash = 1;
		foreach (object item in enumerable)
		{
			hash *= 31;
			hash += equalityComparer.GetHashCode(item);
		}
		return hash;
	}

	/// <summary>
	/// Applies the same 31-multiplier fold over the tuple's positions, reading each one through the
	/// ITuple indexer.
	/// </summary>
	public static int GetHashCodeTuple(ITuple tuple, IEqualityComparer? equalityComparer = null)
	{
		if (equalityComparer == null)
		{
			equalityComparer = dynamicComparer;
		}
		int hash = 1;
		for (int i = 0; i < tuple.Length; i++)
		{
			hash *= 31;
			hash += equalityComparer.GetHashCode(tuple[i]);
		}
		return hash;
	}

	/// <summary>
	/// Null gives 0 before any comparer is consulted.
	/// </summary>
	public static int GetHashCodeSingle<T>(T? obj, IEqualityComparer<T>? equalityComparer = null)
	{
		if (obj == null)
		{
			return 0;
		}
		if (equalityComparer == null)
		{
			equalityComparer = SmartComparers<T>.EqualityComparer;
		}
		if (equalityComparer == null)
		{
			return dynamicComparer.GetHashCode(obj);
		}
		return equalityComparer.GetHashCode(obj);
	}

	/// <summary>
	/// State meaning every pair so far has matched. Compare runs the real check and moves to the
	/// not-equal state on the first mismatch.
	/// </summary>
	private class EqualEqualsHelper : EqualsHelper
	{
		public static readonly EqualsHelper Instance = new EqualEqualsHelper();

		public override bool Result => true;

		public override EqualsHelper Compare<T>(T obj1, T obj2, IEqualityComparer<T>? equalityComparer = null)
		{
			if (!Equal(obj1, obj2, equalityComparer))
			{
				return NotEqualEqualsHelper.Instance;
			}
			return this;
		}
	}

	/// <summary>
	/// Terminal state. Once the chain reaches it, later pairs are not evaluated and Result stays
	/// false.
	/// </summary>
	private class NotEqualEqualsHelper : EqualsHelper
	{
		public static readonly EqualsHelper Instance = new NotEqualEqualsHelper();

		public override bool Result => false;

		public override EqualsHelper Compare<T>(T obj1, T obj2, IEqualityComparer<T>? equalityComparer = null)
		{
			return this;
		}
	}
}
