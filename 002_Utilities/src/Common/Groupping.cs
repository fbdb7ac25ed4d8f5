namespace Utilities.Common;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Adapts a key and an element sequence to IGrouping; each enumeration calls the stored sequence's
/// GetEnumerator again, so a lazy query reruns every time.
/// </summary>
public class Groupping<TKey, TElement>(TKey key, IEnumerable<TElement> elements) : IGrouping<TKey, TElement>
{
    public TKey Key { get; } = key;
    public IEnumerable<TElement> Elements { get; } = elements;

    public IEnumerator<TElement> GetEnumerator() => Elements.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
