/*
 * Walks the set bits of a 32-bit value. Each MoveNext takes a mask from
 * BitUtil.RightmostIndexMask, clears it from the accumulator and exposes its Log2 as Current. A
 * zero input yields nothing.
 */
using System;
using System.Collections.Generic;

namespace Ralnonor.Licensing.Utilities.Binary;

/// <summary>
/// An enumerator for the set bits in a bitmap.
/// </summary>
public struct BitIntEnumerator : IEnumerator<int>, IEnumerable<int>
{
    public int Current { get; private set; }
    private uint accumulator;

    private BitIntEnumerator(uint accumulator)
    {
        this.accumulator = accumulator;
    }

    public static BitIntEnumerator Create(uint content)
    {
        return new BitIntEnumerator(content);
    }

    public bool MoveNext()
    {
        if (accumulator == 0)
        {
            return false;
        }

        uint mask = BitUtil.RightmostIndexMask(accumulator);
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
        // Returning the struct as an interface boxes a copy, so the walk starts from the bits this
        // value still holds, and advancing that copy leaves this value unchanged.
        return this;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
