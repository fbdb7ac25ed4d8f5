/*
 * Pairs a key with a stored sequence reference to satisfy IGrouping. Enumeration goes straight to
 * that sequence, so it reflects the source as it is at the moment of enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Ralnonor.Licensing.Utilities.Common;

public class Groupping<TKey, TElement> : IGrouping<TKey, TElement>, IEnumerable<TElement>, IEnumerable
{
    public TKey Key { get; }

    public IEnumerable<TElement> Elements { get; }

    public Groupping(TKey key, IEnumerable<TElement> elements)
    {
        Key = key;
        Elements = elements;
    }

    public IEnumerator<TElement> GetEnumerator()
    {
        return Elements.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
