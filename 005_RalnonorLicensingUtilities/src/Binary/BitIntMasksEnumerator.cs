/*
 * Walks the set bits of a 32-bit value as masks. Each MoveNext takes a mask from
 * BitUtil.RightmostIndexMask, clears it from the accumulator and exposes the mask itself as
 * Current. A zero input yields nothing.
 */
using System;
using System.Collections.Generic;

namespace Ralnonor.Licensing.Utilities.Binary;

/// <summary>
/// An enumerator for the set bits in a bitmap as masks.
/// </summary>
public struct BitIntMasksEnumerator : IEnumerator<uint>, IEnumerable<uint>
{
    public uint Current { get; private set; }
    private uint accumulator;

    private BitIntMasksEnumerator(uint accumulator)
    {
        this.accumulator = accumulator;
    }

    public static BitIntMasksEnumerator Create(uint content)
    {
        return new BitIntMasksEnumerator(content);
    }

    public bool MoveNext()
    {
        if (accumulator == 0)
        {
            return false;
        }

        uint mask = BitUtil.RightmostIndexMask(accumulator);
        accumulator &= ~mask;
        Current = mask;

        return true;
    }

    /// <summary>
    /// Reset cannot be supported because the walk clears the consumed bits from the accumulator,
    /// which is its only state, and the starting value is not kept.
    /// </summary>
    public void Reset()
    {
        throw new NotSupportedException();
    }

    object System.Collections.IEnumerator.Current => Current;

    public void Dispose()
    {
    }

    public IEnumerator<uint> GetEnumerator()
    {
        return this;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
