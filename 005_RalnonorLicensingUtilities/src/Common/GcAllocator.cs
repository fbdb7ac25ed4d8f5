/*
 * Allocates arrays on the pinned object heap, so the runtime does not move them while they live.
 * Each method can skip zeroing through AllocateUninitializedArray, in which case the contents are
 * unspecified until written. All allocations run under one shared lock, so concurrent callers take
 * turns.
 */
using System;

namespace Ralnonor.Licensing.Utilities.Common;

public static class GcAllocator
{
    private static readonly object lockObj = new object();

    public static T[] AllocateArray<T>(int length, bool initialize = false)
    {
        lock (lockObj)
        {
            if (initialize)
            {
                return GC.AllocateArray<T>(length, pinned: true);
            }
            return GC.AllocateUninitializedArray<T>(length, pinned: true);
        }
    }

    /// <summary>
    /// Allocates count arrays of equal length in a single hold of the lock. The outer jagged array
    /// is an ordinary unpinned allocation.
    /// </summary>
    public static T[][] AllocateArrays<T>(int count, int length, bool initialize = false)
    {
        T[][] array = new T[count][];
        lock (lockObj)
        {
            if (initialize)
            {
                for (int i = 0; i < count; i++)
                {
                    array[i] = GC.AllocateArray<T>(length, pinned: true);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    array[i] = GC.AllocateUninitializedArray<T>(length, pinned: true);
                }
            }
        }
        return array;
    }

    /// <summary>
    /// Makes one pinned array per entry of lengths, each sized by that entry.
    /// </summary>
    public static T[][] AllocateArrays<T>(int[] lengths, bool initialize = false)
    {
        T[][] array = new T[lengths.Length][];
        lock (lockObj)
        {
            if (initialize)
            {
                for (int i = 0; i < lengths.Length; i++)
                {
                    array[i] = GC.AllocateArray<T>(lengths[i], pinned: true);
                }
            }
            else
            {
                for (int i = 0; i < lengths.Length; i++)
                {
                    array[i] = GC.AllocateUninitializedArray<T>(lengths[i], pinned: true);
                }
            }
        }
        return array;
    }
}
