/*
 * ReadOnlyCountingList stores a sorted run-length encoding of values as (value, count) pairs:
 * indexing, Count and enumeration see each distinct value once, while ItemCount and Unwrap expand
 * the counts. The hash code is computed lazily over the encoding, and Equals reuses it as a quick
 * mismatch check. Ordering compares the pairs by value, then by larger count first.
 */
using System.Collections;

using Ralnonor.Licensing.Utilities.Common;
using Ralnonor.Licensing.Utilities.Common.Ordering;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Collection;

public class ReadOnlyCountingList <T> : IReadOnlyList <T>, IComparable <ReadOnlyCountingList <T>>, IComparable
{
  private readonly Lazy<int> hashCode;

  public readonly IReadOnlyList<(T value, int count)> Encoded;

  private ReadOnlyCountingList (IReadOnlyList<(T value, int count)> encoded)
  {
    Encoded = encoded;
    hashCode = new Lazy<int> (() => EqualsHelper.GetHashCodeEnumerable (Encoded));
  }
  
  /// <summary>
  /// Pairs with equal values are merged by summing their counts and sorted by value; e.g.
  /// (b,1),(a,2),(b,3) becomes (a,2),(b,4).
  /// </summary>
  public static ReadOnlyCountingList <T> Create (IEnumerable<(T, int)> enumerable)
    => new (enumerable
      .GroupBy (i => i.Item1)
      .OrderBy (g => g.Key)
      .Select (g => (g.Key, g.Select (i => i.Item2).Sum ()))
      .ToArray ());

  public static ReadOnlyCountingList <T> CreateGroupped (IEnumerable <T> enumerable)
  {
    List <(T value, int count)> grouped = new ();
    T current = default!;
    int currentCount = 0;
    // Sorting brings equal values together, so one pass counts the runs; e.g. 3,1,3 becomes
    // (1,1),(3,2).
    foreach (T each in enumerable.OrderBy (i => i))
    {
      // currentCount is 0 only before the first element, which keeps the default placeholder from
      // being compared or emitted.
      if (currentCount != 0 && Equals (current, each))
      {
        currentCount++;
        continue;
      }

      if (currentCount != 0)
        grouped.Add ((current, currentCount));
      current = each;
      currentCount = 1;
    }

    if (currentCount != 0)
      grouped.Add ((current, currentCount));
    return new ReadOnlyCountingList<T> (grouped);
  }

  public T this [int index] => Encoded[index].value;

  /// <summary>
  /// Returns the item's count, or 0 when the item is absent.
  /// </summary>
  public int FindItem (T item)
  {
    return Encoded.FirstOptional (e => Equals (e.value, item)).Select (e => e.count).OrDefault ();
  }

  public int Count => Encoded.Count;
  
  public int ItemCount => Encoded.Select (e => e.count).Sum ();
  
  public int CompareTo (ReadOnlyCountingList <T>? other) 
    =>  OrderingHelper.OrderEnumerable (Encoded, other!.Encoded, new Ordering <(T value, int count)>((x, y) 
                    => (x.value, -x.count).CompareTo ((y.value, -y.count))));

  protected bool Equals (ReadOnlyCountingList <T> other)
  {
    // Hashes are compared only when both were already computed, so Equals never forces the hash
    // calculation.
    if (hashCode.IsValueCreated && other.hashCode.IsValueCreated && hashCode.Value != other.hashCode.Value)
      return false;
    return EqualsHelper.EqualCollection (Encoded, other.Encoded);
  }
  
  public int CompareTo (object? obj) => CompareTo ((ReadOnlyCountingList<T>) obj!);

  public override bool Equals (object? obj)
  {
    if (obj == null)
      return false;
    if (ReferenceEquals (this, obj))
      return true;
    return obj.GetType () == GetType () && Equals ((ReadOnlyCountingList<T>) obj);
  }

  public override int GetHashCode () => hashCode.Value;

  public IEnumerable <T> Unwrap () => Encoded.SelectMany (e => Enumerable.Repeat (e.value, e.count));

  public IEnumerator<T> GetEnumerator () => Encoded.Select (e => e.value).GetEnumerator ();

  IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();
  
  public override string ToString ()
    => Encoded.Select (e => $"{e.value}{(e.count == 1 ? "" : $"*{e.count}")}").ToStringEnumerable ();
}

public static class ReadOnlyCountingListExtentions
{
  public static ReadOnlyCountingList<T> ToCountingList<T> (this IEnumerable<T> enumerable) where T : IComparable
    => ReadOnlyCountingList<T>.CreateGroupped (enumerable);

  public static ReadOnlyCountingList <T> ToCountingListWithCount <T> (this IEnumerable <(T, int)> enumerable)
    => ReadOnlyCountingList <T>.Create (enumerable);

  public static ReadOnlyCountingList <TKey> ToReadOnlyCountingList <TKey, TElement> (this IEnumerable <IGrouping<TKey, TElement>> groupping)
    => groupping.Select (g => (g.Key, g.Count ())).ToCountingListWithCount ();
}
