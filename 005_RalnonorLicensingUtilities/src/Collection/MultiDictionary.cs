/*
 * Maps each key to a list of values, creating the list on the first Add for that key, and
 * enumerates as flat key/value pairs, so a key with two values appears twice, e.g. a→[1,2] yields
 * (a,1) then (a,2). The indexer exposes one key's list read-only, and ToString hands that flat
 * enumeration to ToStringHelper.
 */
using System.Collections;

using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Collection;

public class MultiDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
{
  public IDictionary<TKey, List<TValue>> Dictionary { get; }

  private MultiDictionary (IDictionary<TKey, List<TValue>> dictionary) { Dictionary = dictionary; }

  public MultiDictionary () : this (new Dictionary <TKey, List<TValue>> ()) { }

  /// <summary>
  /// Missing keys get no default; the lookup goes straight to the underlying dictionary.
  /// </summary>
  public IReadOnlyList<TValue> this[TKey key] => Dictionary[key];

  public void Add (TKey key, TValue value)
  {
    if (!Dictionary.TryGetValue (key, out List<TValue>? list))
      Dictionary[key] = list = new List<TValue> ();
    list.Add (value);
  }

  public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator ()
  {
    foreach ((TKey key, List<TValue>? list) in Dictionary)
      foreach (TValue value in list)
        yield return new KeyValuePair<TKey, TValue> (key, value);
  }

  IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();

  public override string ToString () => ToStringHelper.Create (this).ToString ();
}
