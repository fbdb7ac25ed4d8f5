/*
 * A fixed-capacity bit set stored in a caller-supplied Span<ulong>, 64 bits per word, where index
 * i lives in word i / 64 at bit i % 64. Every operation reads and writes that buffer in place, and
 * as a ref struct the set cannot be stored on the heap. AddAll, Flip and Xor clear the unused high
 * bits of the last word, which keeps Count and IsEmpty limited to what lies within Capacity. Bulk
 * operations index both buffers by one side's length, so the other buffer must be at least that
 * long or the span indexing throws.
 */
using System.Collections.Generic;
using Utilities.Precondition;
using Utilities.Common;
using System;
using Utilities.Strings;

namespace Utilities.Binary;

/// <summary>This is not thread-safe. Does not guard against buffer corruption.</summary>
public readonly ref struct LightBitSet
{
    public const int ItemSize = 64;

    public readonly Span<ulong> Content;
    public readonly int Capacity;

    public LightBitSet(
        int capacity,
        Span<ulong> content)
    {
        this.Capacity = capacity;
        this.Content = content;
    }

    public static LightBitSet Create(
        int capacity,
        Span<ulong> buffer) =>
        new(capacity, buffer);

    /// <summary>
    /// Words needed for capacity bits, rounded up: 130 gives (130 + 63) / 64 = 3, 64 gives 1, 0
    /// gives 0.
    /// </summary>
    public static int BufferSize(int capacity) =>
        (capacity + ItemSize - 1) / ItemSize;

    public bool this[int index]
    {
        get => Get(index);
        set => Set(index, value);
    }

    public bool Get(int index)
    {
        var (item, mask) = Locate(index);
        return (Content[item] & mask) != 0;
    }

    public void Set(
        int index,
        bool value)
    {
        if (value)
            Add(index);
        else
            Remove(index);
    }

    public void AddAll()
    {
        for (int index = 0; index < Content.Length; index++)
            Content[index] = ulong.MaxValue;

        // Bits used in the last word: with Capacity 70, drop is 6 and the mask (1 << 6) - 1 = 63
        // keeps indices 64 to 69. This relies on Content[^1] being the word that holds index
        // Capacity - 1.
        var drop = Capacity % ItemSize;
        if (drop == 0)
            return;
        Content[^1] &= (1UL << drop) - 1;
    }

    public void AddRange(BitSet set) => Or(set);
    public void AddRange(LightBitSet set) => Or(set);

    /// <summary>
    /// Loops over the other set's length, unlike And and Or, which loop over this set's.
    /// </summary>
    public void RemoveRange(BitSet set)
    {
        for (int index = 0; index < set.Content.Length; index++)
            Content[index] &= ~set.Content[index];
    }

    public void RemoveRange(LightBitSet set)
    {
        for (int index = 0; index < set.Content.Length; index++)
            Content[index] &= ~set.Content[index];
    }

    public void RetainRange(BitSet set) => And(set);
    public void RetainRange(LightBitSet set) => And(set);

    public void Add(int index)
    {
        var (item, mask) = Locate(index);
        Content[item] |= mask;
    }

    public void Remove(int index)
    {
        var (item, mask) = Locate(index);
        Content[item] &= ~mask;
    }

    /// <summary>
    /// Returns the bit's previous state and leaves it set either way.
    /// </summary>
    public bool GetAndAdd(int index)
    {
        if (Get(index))
            return true;
        Add(index);
        return false;
    }

    public void And(LightBitSet set)
    {
        for (int index = 0; index < Content.Length; index++)
            Content[index] &= set.Content[index];
    }

    public void And(BitSet set)
    {
        for (int index = 0; index < Content.Length; index++)
            Content[index] &= set.Content[index];
    }

    public void Or(LightBitSet set)
    {
        for (int index = 0; index < Content.Length; index++)
            Content[index] |= set.Content[index];
    }

    public void Or(BitSet set)
    {
        for (int index = 0; index < Content.Length; index++)
            Content[index] |= set.Content[index];
    }

    public void Xor(LightBitSet set)
    {
        for (int index = 0; index < Content.Length; index++)
            Content[index] ^= set.Content[index];

        var drop = Capacity % ItemSize;
        if (drop == 0)
            return;
        Content[^1] &= (1UL << drop) - 1;
    }

    public void Flip()
    {
        for (int index = 0; index < Content.Length; index++)
            Content[index] = ~Content[index];

        var drop = Capacity % ItemSize;
        if (drop == 0)
            return;
        Content[^1] &= (1UL << drop) - 1;
    }

    public void Clear()
    {
        for (int index = 0; index < Content.Length; index++)
            Content[index] = 0;
    }

    public void Slurp(BitSet bitSet)
    {
        // Words are copied only after Preconditions.EqualFast compares the two capacities.
        Preconditions.EqualFast(Capacity, bitSet.Capacity);
        for (int index = 0; index < Content.Length; index++)
            Content[index] = bitSet.Content[index];
    }

    public void Slurp(LightBitSet bitSet)
    {
        Preconditions.EqualFast(Capacity, bitSet.Capacity);
        for (int index = 0; index < Content.Length; index++)
            Content[index] = bitSet.Content[index];
    }

    public bool IsEmpty()
    {
        foreach (var item in Content)
            if (item != 0L)
                return false;
        return true;
    }

    public int Count
    {
        get
        {
            int count = 0;
            foreach (var item in Content)
                count += item.BitsCount();
            return count;
        }
    }

    /// <summary>
    /// The returned set is backed by buffer, filled from Content through the Slurp extension, and
    /// keeps this set's Capacity.
    /// </summary>
    public LightBitSet Copy(Span<ulong> buffer)
    {
        buffer.Slurp(Content);
        return new LightBitSet(Capacity, buffer);
    }

    /// <summary>
    /// Index 70 gives word 70 / 64 = 1 and mask 1 &lt;&lt; (70 - 64) = 64.
    /// </summary>
    private static (int Item, ulong Mask) Locate(int index)
    {
        var item = index / ItemSize;
        var mask = 1UL << (index - (item * ItemSize));
        return (item, mask);
    }

    /// <summary>
    /// Enumerates the set indices through BitSet.Create; ToString formats that same sequence.
    /// </summary>
    public IEnumerable<int> GetEnumerable() => BitSet.Create(this);
    public override string ToString() => StringUtil.ToStringPretty(GetEnumerable());
}
