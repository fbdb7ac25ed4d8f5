/*
 * Exposes a read-only window of Count elements, starting at Offset, over an existing list, without
 * copying.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Utilities.Precondition;

namespace Utilities.Collection;

public record ReadOnlyListSegment<T>(IReadOnlyList<T> List , int Offset , int Count ) : IReadOnlyList<T>{
    /// <summary>
    /// The index is bounded by the segment's own Count before Offset is added; with Offset 5, index
    /// 2 reads List[7].
    /// </summary>
    public T this[int index] => List[Preconditions.Bounds(index, 0, this.Count - 1)+Offset];
    public IEnumerator<T> GetEnumerator() => List.Skip(Offset).Take(Count).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
