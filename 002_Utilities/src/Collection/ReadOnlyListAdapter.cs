/*
 * Presents a read-only list whose elements are produced by applying Mapping to Source on each
 * access. Nothing is cached, so each indexer read or enumeration runs Mapping again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Utilities.Collection;

public readonly record struct ReadOnlyListAdapter<TSource, TTarget>( IReadOnlyList<TSource> Source , Func<TSource, TTarget> Mapping ) : IReadOnlyList<TTarget> {
    public TTarget this[int index] => Mapping(Source[index]);

    public int Count => Source.Count;

    public IEnumerator<TTarget> GetEnumerator() => Source.Select(Mapping).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
