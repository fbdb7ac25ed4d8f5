/*
 * Four struct enumerators walk the set bits of a 32- or 64-bit word, yielding either bit positions
 * or the single-bit masks themselves. Each one keeps the bits not yet reported in a private
 * accumulator. MoveNext takes a mask from BitUtil.RightmostIndexMask, clears it from the
 * accumulator and publishes it, or its BitUtil.Log2, as Current. Enumeration ends when the
 * accumulator reaches zero, so zero content yields nothing. Each struct is also its own
 * enumerable: GetEnumerator returns this as an interface, which boxes a copy, so a foreach works
 * on that copy and leaves the original value unadvanced.
 */
using System.Collections;

namespace Utilities.Binary;

public struct BitIntEnumerator : IEnumerator<int>, IEnumerable<int>
{
    /// <summary>
    /// Stays zero until the first successful MoveNext.
    /// </summary>
    public int Current { get; private set; }

    /// <summary>
    /// Bits still to be reported; it only ever loses bits, so each set bit of the content is
    /// reported once.
    /// </summary>
    private uint accumulator;

    private BitIntEnumerator(uint accumulator)
    {
        this.accumulator = accumulator;
    }

    public static BitIntEnumerator Create(uint content) => new(content);

    public bool MoveNext()
    {
        if (accumulator == 0)
            return false;
        // If the mask is the lowest set bit, content 10 (binary 1010) gives masks 2 then 8, so
        // positions 1 then 3.
        var mask = BitUtil.RightmostIndexMask(accumulator);
        accumulator &= ~mask;
        Current = BitUtil.Log2(mask);
        return true;
    }

    /// <summary>
    /// No copy of the starting content is kept to return to, so restarting means calling Create
    /// again.
    /// </summary>
    public void Reset() => throw new NotSupportedException();
    object? IEnumerator.Current => Current;
    public void Dispose() { }
    public IEnumerator<int> GetEnumerator() => this;
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public struct BitLongEnumerator : IEnumerator<int>, IEnumerable<int>
{
    public int Current { get; private set; }

    private ulong accumulator;

    private BitLongEnumerator(ulong accumulator)
    {
        this.accumulator = accumulator;
    }

    public static BitLongEnumerator Create(ulong content) => new(content);

    public bool MoveNext()
    {
        if (accumulator == 0)
            return false;
        var mask = BitUtil.RightmostIndexMask(accumulator);
        accumulator &= ~mask;
        Current = BitUtil.Log2(mask);
        return true;
    }

    public void Reset() => throw new NotSupportedException();
    object? IEnumerator.Current => Current;
    public void Dispose() { }
    public IEnumerator<int> GetEnumerator() => this;
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public struct BitIntMasksEnumerator : IEnumerator<uint>, IEnumerable<uint>
{
    public uint Current { get; private set; }

    private uint accumulator;

    private BitIntMasksEnumerator(uint accumulator)
    {
        this.accumulator = accumulator;
    }

    public static BitIntMasksEnumerator Create(uint content) => new(content);

    public bool MoveNext()
    {
        if (accumulator == 0)
            return false;
        var mask = BitUtil.RightmostIndexMask(accumulator);
        accumulator &= ~mask;
        Current = mask;
        return true;
    }

    public void Reset() => throw new NotSupportedException();
    object? IEnumerator.Current => Current;
    public void Dispose() { }
    public IEnumerator<uint> GetEnumerator() => this;
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public struct BitLongMasksEnumerator : IEnumerator<ulong>, IEnumerable<ulong>
{
    public ulong Current { get; private set; }

    private ulong accumulator;

    private BitLongMasksEnumerator(ulong accumulator)
    {
        this.accumulator = accumulator;
    }

    public static BitLongMasksEnumerator Create(ulong content) => new(content);

    public bool MoveNext()
    {
        if (accumulator == 0)
            return false;
        var mask = BitUtil.RightmostIndexMask(accumulator);
        accumulator &= ~mask;
        Current = mask;
        return true;
    }

    public void Reset() => throw new NotSupportedException();
    object? IEnumerator.Current => Current;
    public void Dispose() { }
    public IEnumerator<ulong> GetEnumerator() => this;
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
