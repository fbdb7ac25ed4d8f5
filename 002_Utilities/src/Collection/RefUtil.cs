/*
 * Returns managed references and spans over the storage behind lists, arrays, segments and 2D
 * arrays, so elements can be read or written in place. The multidimensional overloads rely on
 * row-major layout, and a row index times the row length gives the first element of that row. Most
 * of these helpers do no bounds checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Utilities.Collection;

public static class RefUtil
{
    public static ref T ToRef<T>(this List<T> list)
    {
        // The reference points into the list's current backing array, so after the list grows it
        // no longer refers to the list's elements.
        return ref CollectionsMarshal.AsSpan(list).ToRef();
    }

    public static ref T ToRef<T>(this ImmutableArray<T> immutableArray)
    {
        return ref immutableArray.AsSpan().ToRef();
    }
    
    public static ref T ToRef<T>(this Span<T> span)
    {
        return ref MemoryMarshal.GetReference(span);
    }
    public static ref T ToRef<T>(this ReadOnlySpan<T> span)
    {
        return ref MemoryMarshal.GetReference(span);
    }

    public static ref T ToRef<T>(this ArraySegment<T> arraySegment)
    {
        // Starts at the segment's Offset in its underlying array, not at element 0 of that array.
        return ref Unsafe.Add(ref MemoryMarshal.GetArrayDataReference(arraySegment.Array!), arraySegment.Offset);
    }
    

    public static ref T ToRef<T>(this T[,] array)
    {
        return ref ((Array)array).ToRef<T>();
    }
    
    public static ref T ToRef<T>(this T[,] array, int firstIndex)
    {
        // Row-major layout: in a 3x4 array, firstIndex 2 starts at element 2*4 = 8.
        return ref Unsafe.Add(ref ((Array)array).ToRef<T>(),
            firstIndex* array.GetLength(1));
    }
    public static ref T ToRef<T>(this Array array)
    {
        // The raw array data is reinterpreted as T, so T must match the array's element type for
        // the reference to be meaningful.
        return ref Unsafe.As<byte  , T>(ref MemoryMarshal.GetArrayDataReference(array));
    }

    public static Span<T> ToSpan<T>(this T[,] array) => ((Array)array).ToSpan<T>();

    public static Span<T> ToSpan<T>(this T[,] array, int firstIndex)
    {
        // Only the row index is checked here, and ToSpanUnsafe skips even that.
        if (firstIndex < 0 || firstIndex >= array.GetLength(0))
        {
            throw new ArgumentOutOfRangeException(nameof(firstIndex));
        }
        return array.ToSpanUnsafe(firstIndex);
    }
    
    public static Span<T> ToSpanUnsafe<T>(this T[,] array, int firstIndex) => 
        MemoryMarshal.CreateSpan(ref array.ToRef( firstIndex ), array.GetLength(1));
    public static Span<T> ToSpan<T>(this Array array) => MemoryMarshal.CreateSpan(ref array.ToRef<T>() , array.Length); 
    
    public static Span<T2> ToSpanView<T1,T2>(this T1[] array) => 
        MemoryMarshal.CreateSpan(ref array.ToRef<T2>(), array.Length * Unsafe.SizeOf<T1>() / Unsafe.SizeOf<T2>());
}
