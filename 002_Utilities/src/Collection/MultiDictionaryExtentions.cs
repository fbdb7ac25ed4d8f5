/*
 * Maps each key to a list of values, so one key can hold several values in insertion order. Add
 * creates the list on a key's first use. Enumeration flattens the map into one key–value pair per
 * stored value, and ToMultiDictionary builds a map by projecting a key and a value from each
 * source item.
 */
#region

using System.Collections;
using Utilities.Strings;

#endregion

namespace Utilities.Collection;

public class MultiDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
{
    public IDictionary<TKey, List<TValue>> Dictionary { get; }

    private MultiDictionary(IDictionary<TKey, List<TValue>> dictionary) => Dictionary = dictionary;

    public MultiDictionary() : this(new Dictionary<TKey, List<TValue>>())
    {
    }

    /// <summary>
    /// Exposes the stored list itself as read-only, so later Adds for that key show through it; a
    /// missing key makes the dictionary throw KeyNotFoundException.
    /// </summary>
    public IReadOnlyList<TValue> this[TKey key] => Dictionary[key];

    public void Add(TKey key, TValue value)
    {
        if (!Dictionary.TryGetValue(key, out var list))
            Dictionary[key] = list = new List<TValue>();
        list.Add(value);
    }

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        foreach (var (key, values) in Dictionary)
        {
            foreach (var value in values)
            {
                yield return new KeyValuePair<TKey, TValue>(key, value);
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public override string ToString() => ToStringHelper.Create(this).ToString();
}

public static class MultiDictionaryExtentions
{
    public static MultiDictionary<TKey, TElement> ToMultiDictionary<TSource, TKey, TElement>(
        this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TElement> elementSelector)
    {
        var ret = new MultiDictionary<TKey, TElement>();

        foreach (var item in source)
        {
            ret.Add(keySelector(item), elementSelector(item));
        }

        return ret;
    }
}
