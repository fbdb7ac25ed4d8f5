using System;
using System.Collections.Generic;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Binary;

/// <summary>
/// A very simple, small and fast  set of integers represented as a packed array
/// of bits (one bit per integer).
///
/// This is intended to be a low-level utility. If you are looking for a bit set,
/// take a look at <seealso cref="BitSet"/>.
/// </summary>
public readonly ref struct LightBitSet
{
    /// <summary>
    /// A divide by this constant gives the word index, so 70 maps to word 1 and bit 6.
    /// </summary>
    public const int ItemSize = 64; // Do NOT use bit-shift here
    public readonly Span<ulong> Buffer;
    public readonly int Length;

    private LightBitSet(int length, Span<ulong> buffer)
    {
        Length = length;
        Buffer = buffer;
    }

    /// <summary>
    /// The buffer must hold at least BufferSize(length) words, and no check is made against Length.
    /// </summary>
    public static LightBitSet Create(int length, Span<ulong> buffer)
    {
        return new LightBitSet(length, buffer);
    }
    
    public static int BufferSize(int length)
    {
        // This rounds up to whole words, so a length of 65 needs 2 and a length of 0 needs 0.
        return (length + ItemSize - 1) / ItemSize;
    }
    
    /// <seealso cref="Get"/>
    /// <seealso cref="Set"/>
    public bool this[int index]
    {
        get => Get(index);
        set => Set(index, value);
    }

    public bool Get(int index)
    {
        var (longIndex, mask) = Locate(index);
        return (Buffer[longIndex] & mask) != 0;
    }
    
    public void Set(int index, bool value)
    {
        if (value)
        {
            Add(index);
        }
        else
        {
            Remove(index);
        }
    }

    public void Add(int index)
    {
        var (longIndex, mask) = Locate(index);
        Buffer[longIndex] |= mask;
    }

    public void Remove(int index)
    {
        var (longIndex, mask) = Locate(index);
        Buffer[longIndex] &= ~mask;
    }
    
    /// <summary>
    /// Returns whether the bit was already set, and sets it in either case.
    /// </summary>
    public bool GetAndAdd(int index)
    {
        if (Get(index))
            return true;

        Add(index);
        return false;
    }

    /// <summary>
    /// Clears the whole buffer, including any words beyond Length.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < Buffer.Length; i++)
        {
            Buffer[i] = 0;
        }
    }

    private static (int longIndex, ulong mask) Locate(int index)
    {
        // A negative index gives a negative word index, and the span access then throws.
        int longIndex = index / ItemSize;
        ulong mask = (ulong) 1 << (index - longIndex * ItemSize);
        
        return (longIndex, mask);
    }

    public IEnumerable<int> GetEnumerable() => BitSet.Create(this);

    public override string ToString()
    {
        return StringUtil.ToStringPretty(GetEnumerable());
    }
}
