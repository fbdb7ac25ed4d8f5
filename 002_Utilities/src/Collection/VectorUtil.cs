/*
 * Reinterprets arrays, segments and spans of a struct type as Vector<T> in place, without copying,
 * so that SIMD code can read and write the original storage. Neither AsVectorUnsafe nor
 * AsElementUnsafe checks the span that follows the start index. The caller must ensure that
 * Vector<T>.Count elements remain past shift.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Utilities.Collection;

public static class VectorUtil
{
    public static ref Vector<T> AsVectorUnsafe<T>(this ArraySegment<T> content, int shift) where T : struct
    {
        // The index is relative to the segment's start, so shift 0 lands on Array[Offset].
        return ref Unsafe.As<T, Vector<T>>(ref content.Array![content.Offset + shift]);
    }
    public static ref Vector<T> AsVectorUnsafe<T>(this ref T content) where T : struct
    {
        return ref Unsafe.As<T, Vector<T>>(ref content);
    }
        
    public static ref Vector<T> AsVectorUnsafe<T>(this T[] content, int shift) where T : struct
    {
        return ref Unsafe.As<T, Vector<T>>(ref content[shift]);
    }

    /// <summary>
    /// Trailing elements that do not fill a whole vector are dropped. With 10 ints and a Count of
    /// 8, this gives one vector, and the last 2 ints are not covered.
    /// </summary>
    public static Span<Vector<T>> AsVectors<T>(T[] content) where T : struct 
        => MemoryMarshal.Cast<T, Vector<T>>(content.AsSpan());
        
    public static ref Vector<T> AsVectorUnsafe<T>(this Span<T> content, int shift) where T : struct
    {
        return ref Unsafe.As<T, Vector<T>>(ref content[shift]);
    }
        
    public static Span<Vector<T>> AsVectors<T>(Span<T> content) where T : struct 
        => MemoryMarshal.Cast<T, Vector<T>>(content);
        
    public static ReadOnlySpan<Vector<T>> AsVectors<T>(ReadOnlySpan<T> content) where T : struct 
        => MemoryMarshal.Cast<T, Vector<T>>(content);
        
    public static readonly bool IsHardwareAccelerated = Vector.IsHardwareAccelerated;

    /// <summary>
    /// Returns a reference to lane shift inside the vector. Writing through it changes the vector
    /// itself.
    /// </summary>
    public static ref T AsElementUnsafe<T>(this ref Vector<T> vector, int shift) where T : struct
        => ref Unsafe.Add(ref Unsafe.As<Vector<T>, T>(ref vector), shift);
}
