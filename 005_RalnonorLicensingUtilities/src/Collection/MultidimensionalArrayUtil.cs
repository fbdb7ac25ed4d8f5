/*
 * Flattens and slices two-dimensional arrays with byte copies over their row-major storage, and
 * fills them cell by cell from one value or from a function of the two indices.
 */
using System.Runtime.CompilerServices;

namespace Ralnonor.Licensing.Utilities.Collection;

public static class MultidimensionalArrayUtil
{
  public static T[] ToArray<T> (this T[,] array)
  {
    T[] result = new T[array.Length];
    // BlockCopy counts bytes and accepts only primitive element types; Unsafe.SizeOf gives the
    // managed byte width, e.g. 6 ints copy 24 bytes.
    Buffer.BlockCopy (array, 0, result, 0, array.Length * Unsafe.SizeOf <T> ());
    return result;
  }

  /// <summary>
  /// Each row is a separate copy made by Row, so edits to the jagged result don't reach the source
  /// array.
  /// </summary>
  public static T[][] ToArrayOfArrays<T> (this T[,] array)
  {
    int count = array.GetLength (0);
    T[][] result = new T[count][];
    for (int i = 0; i < count; i++)
      result[i] = array.Row (i);
    return result;
  }

  public static T[] Row<T> (this T[,] array, int index)
  {
    int sizeOfT = Unsafe.SizeOf <T> ();
    int length = array.GetLength (1);
    T[] result = new T[length];
    // Rows lie one after another in row-major order, so row index starts index * length elements
    // in; e.g. in a 3x4 int array, row 2 starts at byte 2*4*4 = 32 and 16 bytes are copied.
    Buffer.BlockCopy (array, index * length * sizeOfT, result, 0, length * sizeOfT);
    return result;
  }

  public static void Fill<T> (this T[,] array, Func<int, int, T> lambda)
  {
    for (int first = 0; first < array.GetLength (0); first++)
      for (int second = 0; second < array.GetLength (1); second++)
        array[first, second] = lambda (first, second);
  }

  public static void Fill<T> (this T[,] array, T value = default)
  {
    for (int first = 0; first < array.GetLength (0); first++)
      for (int second = 0; second < array.GetLength (1); second++)
        array[first, second] = value;
  }
}
