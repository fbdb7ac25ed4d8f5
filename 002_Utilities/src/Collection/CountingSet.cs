/*
 * Counts how many times each value was added, like a multiset. content maps each distinct value to
 * its count, and keys records the distinct values in first-added order so the indexer can address
 * them by position. Add is the only mutator and keeps both in step, appending to keys only when a
 * value first arrives. Equality and hashing look only at value–count pairs, so two sets built in
 * different orders compare equal.
 */
using System.Collections;
using System.Linq;
using Utilities.Comparator.Equality;
using Utilities.Strings;

namespace Utilities.Collection;

/// <summary>
/// Counting set
/// </summary>
public class CountingSet<T> : IReadOnlyList<(T Item, int Count)>
{
    private readonly IDictionary<T, int> content;
    private readonly IList<T> keys;

    private CountingSet(IDictionary<T, int> content, IList<T> keys)
    {
        this.content = content;
        this.keys = keys;
    }

    public static CountingSet<T> Create() => new(new Dictionary<T, int>(), new List<T>());
    public static CountingSet<T> Create(IEnumerable<T> enumerable)
    {
        var ret = Create();

        foreach (var item in enumerable)
        {
            ret.Add(item);
        }

        return ret;
    }

    /// <summary>
    /// Position follows first-add order; for example, adding a, b, a gives this[0] = (a, 2) and
    /// this[1] = (b, 1).
    /// </summary>
    public (T Item, int Count) this[int index] => (keys[index], content[keys[index]]);

    public void Add(T t)
    {
        if (content.TryGetValue(t, out var count))
        {
            content[t] = count + 1;
        }
        else
        {
            content[t] = 1;
            keys.Add(t);
        }
    }

    /// <summary>
    /// This is the number of distinct values, while ItemCount sums their counts, so adding a, b, a
    /// gives Count 2 and ItemCount 3.
    /// </summary>
    public int Count => content.Count;

    public int ItemCount => content.Select(a => a.Value).Sum();

    protected bool Equals(CountingSet<T> other)
    {
        return content.Count == other.content.Count && content.All(pair => other.content.TryGetValue(pair.Key, out var count) && count == pair.Value);
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != this.GetType()) return false;
        return Equals((CountingSet<T>)obj);
    }

    public override int GetHashCode()
    {
        // An XOR of the per-pair hashes does not depend on the dictionary's order, which matches
        // the order-free Equals.
        return content.Aggregate(0, (hash, pair) => hash ^ HashCode.Combine(pair.Key, pair.Value));
    }

    public IEnumerator<(T Item, int Count)> GetEnumerator() => content.Select(a => (a.Key, a.Value)).GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    static string ToString(KeyValuePair<T, int> pair) => pair.Value==1? pair.Key.ToStringPretty() :  $"{pair.Key.ToStringPretty()}*{pair.Value}";
    public override string ToString() => content.Select(ToString).ToStringPretty();
}
