/*
 * Reinterprets arrays, spans and single refs of a struct type as Vector<T> without copying, so
 * SIMD code can handle Vector<T>.Count elements at a time; IsHardwareAccelerated caches whether
 * the runtime accelerates Vector.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ralnonor.Licensing.Utilities.Collection;

public static class VectorUtil
{
  public static readonly bool IsHardwareAccelerated = Vector.IsHardwareAccelerated;
  
  /// <summary>
  /// Only the start element is indexed; reading the vector covers Vector&lt;T&gt;.Count elements
  /// from there.
  /// </summary>
  public static ref Vector<T> AsVectorUnsafe<T> (this ArraySegment<T> content, int shift) where T : struct 
    => ref Unsafe.As<T, Vector<T>>(ref content.Array![content.Offset + shift]);
  
  public static ref Vector<T> AsVectorUnsafe<T> (this ref T content) where T : struct 
    => ref Unsafe.As<T, Vector<T>>(ref content);
  
  public static ref Vector<T> AsVectorUnsafe<T> (this T[] content, int shift) where T : struct 
    => ref Unsafe.As<T, Vector<T>>(ref content[shift]);
  
  public static Span<Vector<T>> AsVectors<T> (T[] content) where T : struct 
    => MemoryMarshal.Cast<T, Vector<T>>((Span<T>) content);
  
  public static ref Vector<T> AsVectorUnsafe<T> (this Span<T> content, int shift) where T : struct 
    => ref Unsafe.As<T, Vector<T>>(ref content[shift]);
  
  public static Span<Vector<T>> AsVectors<T> (Span<T> content) where T : struct 
    => MemoryMarshal.Cast<T, Vector<T>>(content);
  
  public static ReadOnlySpan<Vector<T>> AsVectors<T> (ReadOnlySpan<T> content) where T : struct 
    => MemoryMarshal.Cast<T, Vector<T>>(content);
  
  public static ref T AsElementUnsafe<T> (this ref Vector<T> vector, int shift) where T : struct 
    => ref Unsafe.Add (ref Unsafe.As <Vector<T>, T> (ref vector), shift);
}
