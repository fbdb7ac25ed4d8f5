/*
 * Builds a MultiDictionary from any sequence in one pass and keeps every element: two source items
 * with the same key both land in that key's list, in source order.
 */
namespace Ralnonor.Licensing.Utilities.Collection;

public static class MultiDictionaryExtentions
{
  public static MultiDictionary<TKey, TElement> ToMultiDictionary<TSource, TKey, TElement> (
    this IEnumerable<TSource> source, 
    Func<TSource, TKey> keySelector, 
    Func<TSource, TElement> elementSelector)
  {
    MultiDictionary<TKey, TElement> dictionary = new MultiDictionary<TKey, TElement> ();
    foreach (TSource element in source)
      dictionary.Add (keySelector (element), elementSelector (element));
    return dictionary;
  }
}
