/*
 * Helpers for rectangular 2D arrays: flattening to one array, splitting into rows, and filling
 * every cell from a function or with one value. The copies use Buffer.BlockCopy with byte counts
 * from Unsafe.SizeOf<T> and rely on the row-major layout of T[,]; BlockCopy accepts only arrays of
 * primitive element types.
 */
using System.Runtime.CompilerServices;

namespace Utilities.Collection;

public static class MultidimensionalArrayUtil
{
    public static T[] ToArray<T>(this T[,] array)
    {
        var ret = new T[array.Length];
        Buffer.BlockCopy(array, 0, ret, 0, array.Length * Unsafe.SizeOf<T>());
        return ret;
    }

    public static T[][] ToArrayOfArrays<T>(this T[,] array)
    {
        var size = array.GetLength(0);
        var ret = new T[size][];

        for (var i = 0; i < size; i++)
        {
            ret[i] = array.Row(i);
        }

        return ret;
    }

    public static T[] Row<T>(this T[,] array, int index)
    {
        var sizeOfT = Unsafe.SizeOf<T>();

        var width = array.GetLength(1);

        var ret = new T[width];

        // Computes the byte offset of the row's first cell; for an int[3,4], row 2 starts at 2 * 4
        // * 4 = 32 bytes, and 16 bytes are copied.
        Buffer.BlockCopy(array, index * width * sizeOfT, ret, 0, width * sizeOfT);

        return ret;
    }

    public static void Fill<T>(this T[,] array, Func<int, int, T> lambda)
    {
        for (var i = 0; i < array.GetLength(0); i++)
        {
            for (var j = 0; j < array.GetLength(1); j++)
            {
                array[i, j] = lambda(i, j);
            }
        }
    }

    public static void Fill<T>(this T[,] array, T value = default!)
    {
        for (var i = 0; i < array.GetLength(0); i++)
        {
            for (var j = 0; j < array.GetLength(1); j++)
            {
                array[i, j] = value;
            }
        }
    }
}
