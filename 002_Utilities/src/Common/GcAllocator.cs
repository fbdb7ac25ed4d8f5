/*
 * Allocates arrays on the pinned object heap, so the GC does not move them, and routes every
 * allocation through one shared lock. When initialize is false, element contents are unspecified
 * until written.
 */
namespace Utilities.Common;

using System;
using System.Runtime;

public static class GcAllocator
{
	private static readonly object lockObj = new();

	public static T[] AllocateArray<T>(int length, bool initialize = false)
	{
		lock (lockObj)
		{
			return initialize
				? GC.AllocateArray<T>(length, true)
				: GC.AllocateUninitializedArray<T>(length, true);
		}
	}

	public static T[][] AllocateArrays<T>(int count, int length, bool initialize = false)
	{
		// The outer jagged array is an ordinary unpinned allocation made outside the lock, and
		// only the inner arrays are pinned.
		var result = new T[count][];
		lock (lockObj)
		{
			if (initialize)
			{
				for (var index = 0; index < count; index++)
					result[index] = GC.AllocateArray<T>(length, true);
			}
			else
			{
				for (var index = 0; index < count; index++)
					result[index] = GC.AllocateUninitializedArray<T>(length, true);
			}
		}
		return result;
	}

	/// <summary>
	/// Each inner array takes its own length, so lengths {2, 5} yield arrays of 2 and 5 elements.
	/// </summary>
	public static T[][] AllocateArrays<T>(int[] lengths, bool initialize = false)
	{
		var result = new T[lengths.Length][];
		lock (lockObj)
		{
			if (initialize)
			{
				for (var index = 0; index < lengths.Length; index++)
					result[index] = GC.AllocateArray<T>(lengths[index], true);
			}
			else
			{
				for (var index = 0; index < lengths.Length; index++)
					result[index] = GC.AllocateUninitializedArray<T>(lengths[index], true);
			}
		}
		return result;
	}
}
