/*
 * Walks the set bits of a 64-bit value as masks. Each MoveNext takes a mask from
 * BitUtil.RightmostIndexMask, clears it from the accumulator and exposes the mask itself as
 * Current. A zero input yields nothing.
 */
using System;
using System.Collections.Generic;

namespace Ralnonor.Licensing.Utilities.Binary;

/// <summary>
/// An enumerator for the set bits in a bitmap as masks.
/// </summary>
public struct BitLongMasksEnumerator : IEnumerator<ulong>, IEnumerable<ulong>
{
    public ulong Current { get; private set; }
    private ulong accumulator;

    private BitLongMasksEnumerator(ulong accumulator)
    {
        this.accumulator = accumulator;
    }

    public static BitLongMasksEnumerator Create(ulong content)
    {
        return new BitLongMasksEnumerator(content);
    }

    public bool MoveNext()
    {
        if (accumulator == 0)
        {
            return false;
        }

        ulong mask = BitUtil.RightmostIndexMask(accumulator);
        // Clearing the reported bits shrinks the accumulator toward zero, which is the only end
        // condition MoveNext checks.
        accumulator &= ~mask;
        Current = mask;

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

    public IEnumerator<ulong> GetEnumerator()
    {
        return this;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
