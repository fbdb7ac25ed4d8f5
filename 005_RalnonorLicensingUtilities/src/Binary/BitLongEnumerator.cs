/*
 * Walks the set bits of a 64-bit value. Each MoveNext takes a mask from
 * BitUtil.RightmostIndexMask, clears it from the accumulator and exposes its Log2 as an int in
 * Current. A zero input yields nothing.
 */
using System;
using System.Collections.Generic;

namespace Ralnonor.Licensing.Utilities.Binary;

/// <summary>
/// An enumerator for the set bits in a bitmap.
/// </summary>
public struct BitLongEnumerator : IEnumerator<int>, IEnumerable<int>
{
    /// <summary>
    /// Current stays 0 until the first successful MoveNext and keeps its last value after MoveNext
    /// returns false.
    /// </summary>
    public int Current { get; private set; }
    private ulong accumulator;

    private BitLongEnumerator(ulong accumulator)
    {
        this.accumulator = accumulator;
    }

    public static BitLongEnumerator Create(ulong content)
    {
        return new BitLongEnumerator(content);
    }

    public bool MoveNext()
    {
        if (accumulator == 0)
        {
            return false;
        }

        ulong mask = BitUtil.RightmostIndexMask(accumulator);
        accumulator &= ~mask;
        Current = BitUtil.Log2(mask);

        return true;
    }

    public void Reset()
    {
        throw new NotSupportedException();
    }

    object System.Collections.IEnumerator.Current => Current;

    public void Dispose()
    {
    }

    public IEnumerator<int> GetEnumerator()
    {
        return this;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
