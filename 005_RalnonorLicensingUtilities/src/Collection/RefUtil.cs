/*
 * Returns a ref to the first element of lists, immutable arrays, segments, spans and
 * two-dimensional arrays, with no bounds checks, for pointer-style arithmetic with Unsafe.
 */
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ralnonor.Licensing.Utilities.Collection;

public static class RefUtil 
{
  public static ref T ToRef <T> (this List <T> list) => ref CollectionsMarshal.AsSpan (list).ToRef ();

  public static ref T ToRef <T> (this ImmutableArray <T> immutableArray) => ref immutableArray.AsSpan ().ToRef ();

  public static ref T ToRef <T> (this ArraySegment<T> arraySegment) => ref Unsafe.Add (ref MemoryMarshal.GetArrayDataReference (arraySegment.Array!), arraySegment.Offset);
  
  public static ref T ToRef <T> (this Span <T> span) => ref MemoryMarshal.GetReference (span);
  
  public static ref T ToRef <T> (this ReadOnlySpan <T> span) => ref MemoryMarshal.GetReference (span);

  public static ref T ToRef <T> (this T[,] array) => ref ToRefUnsafe <T> (array);

  /// <summary>
  /// Storage is row-major, so row firstIndex begins firstIndex * columns elements in; e.g. in a 3x4
  /// array row 2 begins at element 8.
  /// </summary>
  public static ref T ToRef <T> (this T[,] array, int firstIndex ) => ref Unsafe.Add (ref ToRefUnsafe <T> (array), firstIndex * array.GetLength (1));

  /// <summary>
  /// Reinterprets the start of the array's raw data as T, so the array's element type must really
  /// be T.
  /// </summary>
  public static ref T ToRefUnsafe <T> (this Array array)
  {
    return ref Unsafe.As <byte, T> (ref MemoryMarshal.GetArrayDataReference (array));
  }
}
