/*
 * Extension methods that copy into and clear ArraySegment<T> views, addressing the segment's
 * Offset inside its underlying Array rather than index 0.
 */
using System.Runtime.CompilerServices;
using Ralnonor.Licensing.Utilities.Precondition;

namespace Ralnonor.Licensing.Utilities.Collection;

public static class ArraySegmentUtil
{
    public static void Slurp<T>(this ArraySegment<T> target, ArraySegment<T> source)
    {
        // Counts must match: EqualFast receives both Counts and a mismatch message, and its result
        // is the length handed to Array.Copy.
        System.Array.Copy(source.Array, source.Offset, target.Array, target.Offset, target.Count.EqualFast(source.Count, "Slurp failed, length not match"));
    }
    
    public static void Slurp<T>(this ArraySegment<T> target, ArraySegment<T> source, int length)
    {
        System.Array.Copy(source.Array, source.Offset, target.Array, target.Offset, length);
    }

    public static void Slurp<T>(this ArraySegment<T> target, IEnumerable<T> source)
    {
        if (target.Array == null && source == null)
        {
            return;
        }

        var idx = 0;
        foreach (T i in source)
        {
            // The segment indexer counts from Offset and stops at Count, so a source longer than
            // the segment throws, while a shorter one leaves the rest of the segment untouched.
            target[idx++] = i;
        }
    }
    
    public static void Clear<T>(this ArraySegment<T> array)
    {
        System.Array.Clear(array.Array, array.Offset, array.Count);
    }
    
    public static void Clear<T>(this ArraySegment<T> array, int length)
    {
        System.Array.Clear(array.Array, array.Offset, length);
    }
}
