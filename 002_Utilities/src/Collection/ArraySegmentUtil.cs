/*
 * Extension methods that copy into or clear the window an ArraySegment views, always working on
 * the underlying array starting at the segment's Offset rather than at index 0.
 */
using Utilities.Precondition;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utilities.Collection;

public static class ArraySegmentUtil
{
    /// <summary>
    /// The copy length passed to Array.Copy is what EqualFast returns for the target and source
    /// counts, with the mismatch message attached.
    /// </summary>
    public static void Slurp<T>(this ArraySegment<T> target, ArraySegment<T> source) => Array.Copy(source.Array!, source.Offset, target.Array!, target.Offset, target.Count.EqualFast(source.Count, "Slurp failed, length not match"));

    public static void Slurp<T>(this ArraySegment<T> target, ArraySegment<T> source, int length) => Array.Copy(source.Array!, source.Offset, target.Array!, target.Offset, length);

    public static void Slurp<T>(this ArraySegment<T> target, IEnumerable<T> source)
    {
        if (target.Array == null && source == null) return;
        var i = 0;
        foreach (var e in source)
        {
            // Writes go through the segment indexer, so index 0 maps to Offset; a source with more
            // items than Count throws from that indexer.
            target[i++] = e;
        }
    }

    public static void Clear<T>(this ArraySegment<T> array) => Array.Clear(array.Array!, array.Offset, array.Count);
    public static void Clear<T>(this ArraySegment<T> array, int length) => Array.Clear(array.Array!, array.Offset, length);
}
