/*
 * Stores sets of integer indexes as bits packed into 64-bit words, with index i kept in word i /
 * 64 at bit position i % 64 counted from the least significant end. BitSet owns a heap array sized
 * to a declared capacity. Fixed runs the same operations over a Span, and its static factories,
 * GetEnumerable and ToString build heap BitSet copies where a ref struct cannot go. Struct keeps
 * up to 64 bits in a single ulong with value semantics. Single-bit members go through Locate to
 * turn an index into a word index and mask, while set operations combine words pairwise by
 * position. Min, Max, Count and enumeration lean on the word-level helpers in BitUtil, and
 * enumeration yields indexes in ascending order.
 */
using System.Collections;
using Ralnonor.Licensing.Utilities.Collection;
using Ralnonor.Licensing.Utilities.Precondition;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Binary;

/// <summary>
/// BitSet class.
/// 
/// This class is not synchronized
/// </summary>
public class BitSet : IEnumerable<int>
{
    /// <summary>
    /// Width of one word in bits (64); every index-to-word division and word-count calculation
    /// below uses it.
    /// </summary>
    private const int ItemSize = 8 * sizeof(ulong);

    /// <summary>
    /// Word i holds indexes i*64 through i*64+63. Only the reference is readonly: callers can still
    /// write the words directly and change the set.
    /// </summary>
    public readonly ulong[] Content;
    /// <summary>
    /// Number of bits the set was sized for, which can be smaller than Content.Length * 64. Equals
    /// compares it, so sets with the same bits but different capacities are not equal.
    /// </summary>
    public readonly int Capacity;

    /// <summary>
    /// Keeps the array as given; the factories decide its length.
    /// </summary>
    private BitSet(ulong[] content, int capacity)
    {
        Content = content;
        Capacity = capacity;
    }

    /// <summary>
    /// Ceiling division: capacity 100 gives (100 + 63) / 64 = 2 words, capacity 64 gives 1 word and
    /// capacity 0 gives an empty array.
    /// </summary>
    public static BitSet Create(int capacity) => new(new ulong[(capacity + ItemSize - 1) / ItemSize], capacity);

    public static BitSet CreateFull(int capacity)
    {
        var bitSet = new ulong[(capacity + ItemSize - 1) / ItemSize];
        for (var i = 0; i < bitSet.Length; i++)
            bitSet[i] = ulong.MaxValue;

        // reminder is the count of unused high bits in the last word. For capacity 100 it is 128 -
        // 100 = 28, so the mask (1 << 36) - 1 keeps bits 0..35 of word 1, which are indexes
        // 64..99. Count then returns 100 and Max returns 99. A capacity that is a multiple of 64
        // gives 0 and skips the shift.
        var reminder = bitSet.Length * ItemSize - capacity;
        if (reminder > 0)
            bitSet[^1] &= ((ulong) 1 << (ItemSize - reminder)) - 1;
        return new BitSet(bitSet, capacity);
    }

    /// <summary>
    /// Materialises the sequence because the array overload reads it twice, once for Max and once
    /// to add the values.
    /// </summary>
    public static BitSet Create(IEnumerable<int> values) => Create(values.ToArray());

    /// <summary>
    /// Returns null for a null or empty array. Otherwise capacity is the largest value plus one:
    /// {3, 70} gives capacity 71, two words, with bits 3 and 70 set.
    /// </summary>
    public static BitSet Create(params int[] values)
    {
        if (values.IsNullOrEmpty())
            return null;

        var bitSet = Create(values.Max() + 1);
        bitSet.AddAll(values);
        return bitSet;
    }

    /// <summary>
    /// Each set bit of buffer word i lands at index bit + i * 64, and the capacity comes from
    /// lightBitSet.Length, so every such index must fall inside the words allocated for that
    /// length.
    /// </summary>
    public static BitSet Create(LightBitSet lightBitSet)
    {
        var bitSet = Create(lightBitSet.Length);
        var buf = lightBitSet.Buffer;
        for (var i = 0; i < buf.Length; i++)
        foreach (var bit in buf[i].ToBitsEnumerator())
            bitSet.Set(bit + i * ItemSize, true);

        return bitSet;
    }

    /// <summary>
    /// Creates a bit set over the specified <paramref name="content"/>.
    /// </summary>
    public static BitSet Create(ulong[] content, int size)
    {
        // Requires exactly the word count that size implies. The array is then kept without a
        // copy, so writes through the array and through the returned set are seen by both.
        Preconditions.EqualFast(content.Length, (size + ItemSize - 1) / ItemSize, "content.Length");
        return new BitSet(content, size);
    }

    /// <summary>
    /// Span.ToArray copies the words, so the new BitSet shares no memory with the Fixed.
    /// </summary>
    public static BitSet Create(Fixed bitSet) => new(bitSet.Content.ToArray(), bitSet.Size);

    /// <summary>
    /// Gets or sets value of <paramref name="index"/> bit
    /// </summary>
    public bool this[int index] { get => Get(index); set => Set(index, value); }

    /// <summary>
    /// Combo method
    /// </summary>
    public BitSet Slurp(IEnumerable<int> values)
    {
        // Clearing first makes the set hold exactly the given values. Returning this allows
        // chained calls.
        Clear();
        AddAll(values);

        return this;
    }

    /// <summary>
    /// Gets value of <paramref name="index"/> bit
    /// </summary>
    public bool Get(int index)
    {
        // There is no check against Capacity. An index in the unused high bits of the last word
        // reads those bits, and an index past the last word throws from the array access.
        var (arrayIndex, bitMask) = Locate(index);
        return (Content[arrayIndex] & bitMask) != 0;
    }

    /// <summary>
    /// Sets value of <paramref name="index"/> bit to <paramref name="value"/>
    /// </summary>
    public void Set(int index, bool value)
    {
        if (value)
            Add(index);
        else
            Remove(index);
    }

    public void Add(int index)
    {
        // OR with the single-bit mask sets that bit and leaves the rest of the word unchanged.
        var (arrayIndex, bitMask) = Locate(index);
        Content[arrayIndex] |= bitMask;
    }

    public void Add(int indexFrom, int indexToExc)
    {
        // An empty or reversed half-open range changes nothing.
        if (indexFrom >= indexToExc)
            return;

        var from = Locate(indexFrom);
        // The exclusive end is located too, so an end exactly at a word boundary points one word
        // past the last touched word, which may lie past the end of Content.
        var to = Locate(indexToExc);

        // When both ends fall in one word, subtracting the masks sets every bit from the start up
        // to the end minus one. For example, from 3 to 7 gives 128 - 8 = 120, which is bits 3..6.
        // The end cannot sit on a word boundary here, because that would need indexFrom >=
        // indexToExc.
        if (from.arrayIndex == to.arrayIndex)
        {
            Content[from.arrayIndex] |= to.bitMask - from.bitMask;
        }
        else
        {
            // MaxValue - mask + 1 is the two's complement of the mask, which has every bit at and
            // above the start position set: a mask of 8 sets bits 3..63.
            Content[from.arrayIndex] |= ulong.MaxValue - from.bitMask + 1;
            // End mask minus one sets every bit below the exclusive end in the last word; it is 0
            // when the end falls on a word boundary, so that word is not touched.
            if (to.bitMask != 1)
                Content[to.arrayIndex] |= to.bitMask - 1;

            // Only words strictly between the two ends are filled whole. Trace for 3 to 128: to is
            // (2, 1). Word 0 gets bits 3..63, the mask check skips word 2, and the loop fills word
            // 1. Word 2 is never indexed, even when Content has only two words.
            for (var i = from.arrayIndex + 1; i < to.arrayIndex; i++)
                Content[i] = ulong.MaxValue;
        }
    }

    public void Remove(int index)
    {
        var (arrayIndex, bitMask) = Locate(index);
        // AND with the inverted mask clears just that bit.
        Content[arrayIndex] &= ~bitMask;
    }

    public void Remove(int indexFrom, int indexToExc)
    {
        // Mirrors the ranged Add with complemented masks, including the same handling of an end on
        // a word boundary.
        if (indexFrom >= indexToExc)
            return;

        var from = Locate(indexFrom);
        var to = Locate(indexToExc);

        if (from.arrayIndex == to.arrayIndex)
        {
            // Clears bits from the start to the end minus one and keeps the rest: 3 to 7 clears
            // bits 3..6.
            Content[from.arrayIndex] &= ~(to.bitMask - from.bitMask);
        }
        else
        {
            Content[from.arrayIndex] &= ~(ulong.MaxValue - from.bitMask + 1);
            if (to.bitMask != 1)
                Content[to.arrayIndex] &= ~(to.bitMask - 1);

            for (var i = from.arrayIndex + 1; i < to.arrayIndex; i++)
                Content[i] = 0;
        }
    }

    /// <summary>
    /// Inverts value of <paramref name="index"/> bit
    /// </summary>
    public void Flip(int index)
    {
        var (arrayIndex, bitMask) = Locate(index);
        // XOR toggles only the located bit.
        Content[arrayIndex] ^= bitMask;
    }

    /// <summary>
    /// Sets all bits in <paramref name="values"/> to true values.
    /// </summary>
    public void AddAll(IEnumerable<int> values)
    {
        // Each value goes through Add, so a value out of range throws partway through, with
        // earlier values already set.
        foreach (var value in values)
            Add(value);
    }

    public void AddAll(BitSet set)
    {
        Or(set);
    }

    public void RemoveAll(IEnumerable<int> values)
    {
        foreach (var value in values)
            Remove(value);
    }

    public void RemoveAll(BitSet set)
    {
        // Loops over the argument's words and clears in this set every bit that set has, so this
        // set needs at least as many words as set.
        for (var i = 0; i < set.Content.Length; i++)
            Content[i] &= ~set.Content[i];
    }

    public void RetainAll(BitSet set)
    {
        And(set);
    }

    public bool Intersects(BitSet set)
    {
        // Stops at the first word the two sets share a bit in. It loops over this set's word
        // count, so set needs at least as many words.
        for (var i = 0; i < Content.Length; i++)
        {
            if ((Content[i] & set.Content[i]) != 0)
                return true;
        }

        return false;
    }

    public bool Contains(BitSet set)
    {
        // A word where ~Content & set.Content is nonzero holds a bit that set has and this set
        // lacks, so the result is false. An empty set is always contained.
        for (var i = 0; i < set.Content.Length; i++)
        {
            if ((~Content[i] & set.Content[i]) != 0)
                return false;
        }

        return true;
    }

    public void And(BitSet set)
    {
        // Combines words by position over this set's word count. Or and Xor below follow the same
        // rule.
        for (var i = 0; i < Content.Length; i++)
            Content[i] &= set.Content[i];
    }

    public void Or(BitSet set)
    {
        for (var i = 0; i < Content.Length; i++)
            Content[i] |= set.Content[i];
    }

    public void Xor(BitSet set)
    {
        for (var i = 0; i < Content.Length; i++)
            Content[i] ^= set.Content[i];
    }

    public void Flip()
    {
        for (var i = 0; i < Content.Length; i++)
            Content[i] = ~Content[i];
    }

    public void Clear()
    {
        for (var i = 0; i < Content.Length; i++)
            Content[i] = 0;
    }

    /// <summary>
    /// Returns <paramref name="enumerable"/> filtered via current bit set.
    /// The specified enumerable must have items in the prescribed order.
    /// </summary>
    public IEnumerable<T> Filter<T>(IEnumerable<T> enumerable)
    {
        // The sequence is lazy, so bits are read when it is enumerated, not when Filter is called.
        // The item at position i is kept when bit i is set. More than Content.Length * 64 items
        // makes Get index past the array.
        var index = 0;
        foreach (var value in enumerable)
        {
            if (this[index])
                yield return value;
            index++;
        }
    }

    public int Min()
    {
        var i = 0;
        // The empty loop body only skips zero words. A set with no bits, including one with no
        // words, returns -1.
        for (; i < Content.Length && Content[i] == 0; i++) { }

        if (i == Content.Length)
            return -1;

        // Bit index within the word plus the word offset: words {0, 8} give 3 + 64 = 67.
        return Content[i].RightmostIndexBit() + i * ItemSize;
    }

    public int Max()
    {
        var i = Content.Length - 1;
        // Scans from the last word down, so trailing zero words are skipped. Words {1, 0} give 0.
        for (; i >= 0 && Content[i] == 0; i--) { }

        if (i < 0)
            return -1;

        return Content[i].LeftmostIndexBit() + i * ItemSize;
    }

    /// <summary>
    /// Converts the specified bit <paramref name="index"/> to array index and bit mask.
    /// </summary>
    private (int arrayIndex, ulong bitMask) Locate(int index)
    {
        // Index 70 maps to word 1 and position 6, so the mask is 1 << 6 = 64.
        var arrayIndex = index / ItemSize;
        var indexFromRight = index % ItemSize;
        var bitMask = (ulong) 1 << indexFromRight;
        return (arrayIndex, bitMask);
    }

    public static BitSet operator +(in BitSet set1, in BitSet set2)
    {
        // Each operator copies the left operand and applies the in-place operation to the copy, so
        // neither operand changes and the result takes the left operand's Capacity.
        var set = set1.Copy();
        set.AddAll(set2);
        return set;
    }

    public static BitSet operator -(in BitSet set1, in BitSet set2)
    {
        // Set difference: the bits of set1 that set2 lacks.
        var set = set1.Copy();
        set.RemoveAll(set2);
        return set;
    }

    public static BitSet operator &(in BitSet set1, in BitSet set2)
    {
        var set = set1.Copy();
        set.And(set2);
        return set;
    }

    public static BitSet operator |(in BitSet set1, in BitSet set2)
    {
        var set = set1.Copy();
        set.Or(set2);
        return set;
    }

    public static BitSet operator ^(in BitSet set1, in BitSet set2)
    {
        var set = set1.Copy();
        set.Xor(set2);
        return set;
    }

    public static BitSet operator ~(in BitSet set)
    {
        // Complements every word of a copy.
        var bitSet = set.Copy();
        bitSet.Flip();
        return bitSet;
    }

    /// <summary>
    /// Returns the number of bits set in this <see cref="BitSet"/>.
    /// </summary>
    public int Count
    {
        get
        {
            var count = 0;
            // Sums the per-word population counts from BitUtil and recomputes them on every read.
            foreach (var value in Content)
                count += value.BitsCount();
            return count;
        }
    }

    public BitSet Copy() => new(Content.DeepCopy(), Capacity);

    public bool IsEmpty()
    {
        // Looks only at the words, not at Capacity.
        foreach (var value in Content)
        {
            if (value != 0)
                return false;
        }

        return true;
    }

    protected bool Equals(BitSet other)
    {
        // Equal capacities imply equal word counts, because every factory derives or checks the
        // length from the capacity, so indexing other.Content stays in range.
        if (Capacity != other.Capacity)
            return false;

        for (var i = 0; i < Content.Length; i++)
        {
            if (Content[i] != other.Content[i])
                return false;
        }

        return true;
    }

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Needs the exact runtime type, so an instance of a derived type never equals a plain
        // BitSet.
        if (obj.GetType() != GetType())
            return false;

        return Equals((BitSet) obj);
    }

    public override int GetHashCode()
    {
        // A constant hash agrees with Equals for any contents and stays stable while the words are
        // mutated.
        return 0;
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// The enumerator reads the live Content array, so changes to words it has not loaded yet are
    /// seen.
    /// </summary>
    public IEnumerator<int> GetEnumerator() => new BitSetEnumerator(Content);

    public override string ToString() => ToStringHelper.Create(this).AddValue(this.ToStringEnumerableCompact()).ToString();

    /// <summary>
    /// Just enumerates a bit set from the rightmost bit set to the leftmost bit set.
    /// </summary>
    struct BitSetEnumerator : IEnumerator<int>
    {
        private readonly ulong[] bitSet;
        /// <summary>
        /// Index of the next word to load. The word being drained is therefore index - 1.
        /// </summary>
        private int index;
        /// <summary>
        /// The bits of the current word that have not been yielded yet.
        /// </summary>
        private ulong content;
        public int Current { get; private set; }

        public BitSetEnumerator(ulong[] bitSet)
        {
            // Zeroes index, content and Current before the array is stored, so enumeration starts
            // before the first word.
            this = default;
            this.bitSet = bitSet;
        }

        public bool MoveNext()
        {
            // Skips zero words. Once every word has been loaded and drained, it reports the end.
            while (content == 0)
            {
                if (index == bitSet.Length)
                    return false;
                content = bitSet[index++];
            }

            // Takes the lowest remaining bit and removes it. Word 1 holding 0b10100 yields 2 + 64
            // = 66, then 4 + 64 = 68, then ends.
            var mask = content.RightmostIndexMask();
            content &= ~mask;
            Current = mask.Log2() + ItemSize * (index - 1);
            return true;
        }

        public void Reset()
        {
            // Returns to the state before the first word, so the next MoveNext starts over.
            index = 0;
            content = 0;
            Current = 0;
        }

        object IEnumerator.Current => Current;

        public void Dispose() { }
    }

    /// <summary>
    /// Ref structure with FOREACH feature.
    /// Use instead of <see cref="BitSet"/> extensively especially on stack.
    /// Do not pass into possibly async methods.
    /// </summary>
    public readonly ref struct Fixed
    {
        /// <summary>
        /// Same 64-bit word width as the outer class.
        /// </summary>
        private const int ItemSize = 8 * sizeof(ulong);

        /// <summary>
        /// The span can view stack or array memory. The words are writable through it, and every
        /// copy of a Fixed views the same memory.
        /// </summary>
        public readonly Span<ulong> Content;
        public readonly int Size;

        /// <summary>
        /// Only Copy builds a Fixed here, from a freshly copied array.
        /// </summary>
        private Fixed(Span<ulong> content, int size)
        {
            Content = content;
            Size = size;
        }

        /// <summary>
        /// The static factories return heap BitSet instances, sized exactly as BitSet.Create sizes
        /// them.
        /// </summary>
        public static BitSet Create(int size) => new(new ulong[(size + ItemSize - 1) / ItemSize], size);

        public static BitSet CreateFull(int size)
        {
            ulong[] bitSet = new ulong[(size + ItemSize - 1) / ItemSize];
            for (var i = 0; i < bitSet.Length; i++)
                bitSet[i] = ulong.MaxValue;

            // Same trailing-bit masking as BitSet.CreateFull, so only the bits below size stay set
            // in the last word.
            var reminder = bitSet.Length * ItemSize - size;

            if (reminder > 0)
                bitSet[^1] &= ((ulong) 1 << (ItemSize - reminder)) - 1;

            return new BitSet(bitSet, size);
        }

        public static BitSet Create(IEnumerable<int> values) => Create(values.ToArray());

        public static BitSet Create(params int[] values)
        {
            if (values.IsNullOrEmpty())
                return null;
            
            var bitSet = Create(values.Max() + 1);
            bitSet.AddAll(values);
            return bitSet;
        }
        
        public static BitSet Create(LightBitSet lightBitSet)
        {
            var bitSet = Create(lightBitSet.Length);
            var buf = lightBitSet.Buffer;
            for (var i = 0; i < buf.Length; i++)
            foreach (var bit in buf[i].ToBitsEnumerator())
                bitSet.Set(bit + i * ItemSize, true);
            
            return bitSet;
        }
        
        public static BitSet Create(ulong[] content, int size)
        {
            // The array is kept without a copy, after the same word-count check as BitSet.Create.
            Preconditions.EqualFast(content.Length, (size + ItemSize - 1) / ItemSize, "content.Length");
            return new BitSet(content, size);
        }
        
        /// <summary>
        /// Gets or sets value of <paramref name="index"/> bit
        /// </summary>
        public bool this[int index] { get => Get(index); set => Set(index, value); }

        /// <summary>
        /// Combo method
        /// </summary>
        public BitSet.Fixed Slurp(IEnumerable<int> values)
        {
            // Clear and AddAll write through the span. The returned copy of the struct views the
            // same memory.
            Clear();
            AddAll(values);
            return this;
        }

        /// <summary>
        /// Gets value of <paramref name="index"/> bit
        /// </summary>
        public bool Get(int index)
        {
            // Span indexing past the last word throws IndexOutOfRangeException.
            var (arrayIndex, bitMask) = Locate(index);
            return (Content[arrayIndex] & bitMask) != 0;
        }
        
        /// <summary>
        /// Sets value of <paramref name="index"/> bit to <paramref name="value"/>
        /// </summary>
        public void Set(int index, bool value)
        {
            if (value)
                Add(index);
            else
                Remove(index);
        }

        public void Add(int index)
        {
            var (arrayIndex, bitMask) = Locate(index);
            Content[arrayIndex] |= bitMask;
        }

        public void Add(int indexFrom, int indexToExc)
        {
            // Same algorithm as BitSet.Add. For an end on a word boundary, the end word index can
            // equal the span length, and the mask check keeps that word from being indexed.
            if (indexFrom >= indexToExc) return;

            var from = Locate(indexFrom);
            var to = Locate(indexToExc);

            if (from.arrayIndex == to.arrayIndex)
            {
                Content[from.arrayIndex] |= to.bitMask - from.bitMask;
            }
            else
            {
                Content[from.arrayIndex] |= ulong.MaxValue - from.bitMask + 1;
                if (to.bitMask != 1)
                    Content[to.arrayIndex] |= to.bitMask - 1;

                for (var i = from.arrayIndex + 1; i < to.arrayIndex; i++)
                    Content[i] = ulong.MaxValue;
            }
        }

        public void Remove(int index)
        {
            var (arrayIndex, bitMask) = Locate(index);
            Content[arrayIndex] &= ~bitMask;
        }

        public void Remove(int indexFrom, int indexToExc)
        {
            // Mirrors the ranged Add with complemented masks.
            if (indexFrom >= indexToExc) return;

            var from = Locate(indexFrom);
            var to = Locate(indexToExc);

            if (from.arrayIndex == to.arrayIndex)
            {
                Content[from.arrayIndex] &= ~(to.bitMask - from.bitMask);
            }
            else
            {
                Content[from.arrayIndex] &= ~(ulong.MaxValue - from.bitMask + 1);
                if (to.bitMask != 1)
                    Content[to.arrayIndex] &= ~(to.bitMask - 1);

                for (var i = from.arrayIndex + 1; i < to.arrayIndex; i++)
                    Content[i] = 0;
            }
        }

        /// <summary>
        /// Inverts value of <paramref name="index"/> bit
        /// </summary>
        public void Flip(int index)
        {
            var (arrayIndex, bitMask) = Locate(index);
            Content[arrayIndex] ^= bitMask;
        }

        /// <summary>
        /// Sets all bits in <paramref name="values"/> to true values.
        /// </summary>
        public void AddAll(IEnumerable<int> values)
        {
            foreach (var value in values)
                Add(value);
        }
        
        public void AddAll(BitSet.Fixed set) => Or(set);
        
        public void RemoveAll(IEnumerable<int> values)
        {
            foreach (var value in values)
                Remove(value);
        }

        public void RemoveAll(BitSet.Fixed set)
        {
            // Loops over this span's words, so set must have at least as many.
            for (var i = 0; i < Content.Length; i++)
                Content[i] &= ~set.Content[i];
        }

        public void RetainAll(BitSet.Fixed set)
        {
            And(set);
        }

        public bool Intersects(BitSet.Fixed set)
        {
            for (var i = 0; i < Content.Length; i++)
            {
                if ((Content[i] & set.Content[i]) != 0)
                    return true;
            }

            return false;
        }

        public bool Contains(BitSet.Fixed set)
        {
            // This version loops over this span's word count, so set must have at least that many
            // words.
            for (var i = 0; i < Content.Length; i++)
            {
                if ((~Content[i] & set.Content[i]) != 0)
                    return false;
            }

            return true;
        }

        public void And(BitSet.Fixed set)
        {
            for (var i = 0; i < Content.Length; i++)
                Content[i] &= set.Content[i];
        }

        public void Or(BitSet.Fixed set)
        {
            for (var i = 0; i < Content.Length; i++)
                Content[i] |= set.Content[i];
        }

        public void Xor(BitSet.Fixed set)
        {
            for (var i = 0; i < Content.Length; i++)
                Content[i] ^= set.Content[i];
        }

        public void Flip()
        {
            for (var i = 0; i < Content.Length; i++)
                Content[i] = ~Content[i];
        }

        public void Clear()
        {
            for (var i = 0; i < Content.Length; i++)
                Content[i] = 0;
        }
        
        public int Min()
        {
            var i = 0;
            for (; i < Content.Length && Content[i] == 0; i++) { }

            if (i == Content.Length)
                return -1;

            return Content[i].RightmostIndexBit() + i * ItemSize;
        }

        public int Max()
        {
            var i = Content.Length - 1;
            for (; i >= 0 && Content[i] == 0; i--) { }

            if (i < 0)
                return -1;

            return Content[i].LeftmostIndexBit() + i * ItemSize;
        }
        
        /// <summary>
        /// Converts the specified bit <paramref name="index"/> to array index and bit mask.
        /// </summary>
        private (int arrayIndex, ulong bitMask) Locate(int index)
        {
            var arrayIndex = index / ItemSize;
            var indexFromRight = index % ItemSize;
            var bitMask = (ulong) 1 << indexFromRight;
            return (arrayIndex, bitMask);
        }

        public static BitSet.Fixed operator +(in BitSet.Fixed set1, in BitSet.Fixed set2)
        {
            // Copy gives the result its own heap array, so the operands keep their values and
            // share no memory with the result.
            var set = set1.Copy();
            set.AddAll(set2);
            return set;
        }

        public static BitSet.Fixed operator -(in BitSet.Fixed set1, in BitSet.Fixed set2)
        {
            var set = set1.Copy();
            set.RemoveAll(set2);
            return set;
        }

        public static BitSet.Fixed operator &(in BitSet.Fixed set1, in BitSet.Fixed set2)
        {
            var set = set1.Copy();
            set.And(set2);
            return set;
        }

        public static BitSet.Fixed operator |(in BitSet.Fixed set1, in BitSet.Fixed set2)
        {
            var set = set1.Copy();
            set.Or(set2);
            return set;
        }

        public static BitSet.Fixed operator ^(in BitSet.Fixed set1, in BitSet.Fixed set2)
        {
            var set = set1.Copy();
            set.Xor(set2);
            return set;
        }

        public static BitSet.Fixed operator ~(in BitSet.Fixed set)
        {
            var bitSet = set.Copy();
            bitSet.Flip();
            return bitSet;
        }
        
        /// <summary>
        /// Returns the number of bits set in this bit set.
        /// </summary>
        public int Count
        {
            get
            {
                var count = 0;
                // Population count summed over the span, recomputed on each read.
                foreach (var value in Content)
                    count += value.BitsCount();
                return count;
            }
        }

        /// <summary>
        /// Span.ToArray copies the words into a new heap array, so the returned Fixed is
        /// independent of this one.
        /// </summary>
        public BitSet.Fixed Copy() => new(Content.ToArray(), Size);

        public bool IsEmpty()
        {
            foreach (var value in Content)
            {
                if (value != 0)
                    return false;
            }

            return true;
        }

        public bool Equals(BitSet other)
        {
            // Compares Size with the BitSet's Capacity first, then the words over this span's
            // length.
            if (Size != other.Capacity)
                return false;

            for (var i = 0; i < Content.Length; i++)
            {
                if (Content[i] != other.Content[i])
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// foreach binds to this public GetEnumerator by pattern, so the ref struct enumerator
        /// works without an interface or boxing.
        /// </summary>
        public Fixed.BitSetEnumerator GetEnumerator() => new Fixed.BitSetEnumerator(Content);

        /// <summary>
        /// Copies the words into a heap BitSet that can be used where a ref struct cannot. Later
        /// changes to the span do not show in it.
        /// </summary>
        public IEnumerable<int> GetEnumerable() => BitSet.Create(this);

        public override string ToString() => ToStringHelper.Create("Fixed").AddValue(BitSet.Create(this).ToStringEnumerableCompact()).ToString();
        
        /// <summary>
        /// Just enumerates a bit set from the rightmost bit set to the leftmost bit set.
        /// </summary>
        public ref struct BitSetEnumerator
        {
            private readonly Span<ulong> bitSet;
            private int index;
            private ulong content;
            public int Current { get; private set; }

            public BitSetEnumerator(Span<ulong> bitSet)
            {
                // Zeroes the cursor fields before the span is stored.
                this = default;
                this.bitSet = bitSet;
            }

            public bool MoveNext()
            {
                while (content == 0)
                {
                    if (index == bitSet.Length)
                        return false;
                    content = bitSet[index++];
                }

                // Same lowest-bit extraction as BitSet's enumerator: the bit index plus 64 times
                // the word being drained.
                var mask = content.RightmostIndexMask();
                content &= ~mask;
                Current = mask.Log2() + ItemSize * (index - 1);
                return true;
            }

            public void Reset()
            {
                index = 0;
                content = 0;
                Current = 0;
            }

            public void Dispose() { }
        }
    }

    /// <summary>
    /// BitSet with fixed internal capacity = 64
    /// </summary>
    public struct Struct : IEquatable<Struct>, IEnumerable<int>
    {
        /// <summary>
        /// Bit i of the set is bit i of this word, and a default Struct is the empty set.
        /// </summary>
        private ulong content;

        /// <summary>
        /// Gets or sets value of <paramref name="index"/> bit
        /// </summary>
        public bool this[int index] { get => Get(index); set => Set(index, value); }

        /// <summary>
        /// C# masks a ulong shift count to its low six bits, so the valid indexes are 0..63 and 64
        /// would read bit 0.
        /// </summary>
        public bool Get(int index) => (content & ((ulong) 1 << index)) != 0;

        public void Set(int index, bool value)
        {
            if (value)
                Add(index);
            else
                Remove(index);
        }

        public void Add(int index) => content |= (ulong) 1 << index;

        /// <summary>
        /// Sets the bits in the half-open range [indexFrom, indexToExc). indexToExc = 64 uses 0 (2^64
        /// wrapped) rather than the shift, which would wrap to 1 &lt;&lt; 0, so the range reaches bit 63.
        /// </summary>
        public void Add(int indexFrom, int indexToExc) => content |= (indexToExc < ItemSize ? (ulong) 1 << indexToExc : 0) - ((ulong) 1 << indexFrom);

        public void AddAll(in BitSet.Struct set) => Or(set);

        public void AddAll(IEnumerable<int> values)
        {
            foreach (var value in values)
                Add(value);
        }

        public void Remove(int index) => content &= ~((ulong) 1 << index);

        /// <summary>
        /// AND with the complement clears every bit of set: content 0b1110 minus 0b0110 gives
        /// 0b1000.
        /// </summary>
        public void RemoveAll(in BitSet.Struct set) => And(~set);

        public void RemoveAll(IEnumerable<int> values)
        {
            foreach (var value in values)
                Remove(value);
        }

        public void And(in BitSet.Struct set) => content &= set.content;

        public void Or(in BitSet.Struct set) => content |= set.content;

        public void Xor(in BitSet.Struct set) => content ^= set.content;

        public void Flip() => content = ~content;

        /// <summary>
        /// Index of the lowest set bit, from BitUtil.
        /// </summary>
        public int Lowest() => content.RightmostIndexBit();

        public int Highest() => content.LeftmostIndexBit();
        
        public static BitSet.Struct operator +(in BitSet.Struct set1, in BitSet.Struct set2)
        {
            // The in parameter avoids a copy at the call, and assigning it to a local gives an
            // independent value to mutate, so the operands stay unchanged.
            var set = set1;
            set.AddAll(set2);
            return set;
        }

        public static BitSet.Struct operator -(in BitSet.Struct set1, in BitSet.Struct set2)
        {
            var set = set1;
            set.RemoveAll(set2);
            return set;
        }

        public static BitSet.Struct operator &(in BitSet.Struct set1, in BitSet.Struct set2)
        {
            var set = set1;
            set.And(set2);
            return set;
        }

        public static BitSet.Struct operator |(in BitSet.Struct set1, in BitSet.Struct set2)
        {
            var set = set1;
            set.Or(set2);
            return set;
        }

        public static BitSet.Struct operator ^(in BitSet.Struct set1, in BitSet.Struct set2)
        {
            var set = set1;
            set.Xor(set2);
            return set;
        }

        public static BitSet.Struct operator ~(in BitSet.Struct set)
        {
            var bitSet = set;
            bitSet.Flip();
            return bitSet;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// The ulong is passed by value, so the enumerator works on a snapshot, and later changes
        /// to this Struct do not affect it.
        /// </summary>
        public BitLongEnumerator GetFastEnumerator() => content.ToBitsEnumerator();

        public IEnumerator<int> GetEnumerator() => GetFastEnumerator();

        /// <summary>
        /// Two Structs are equal exactly when their words match.
        /// </summary>
        public bool Equals(in BitSet.Struct other) => content == other.content;
        public bool Equals(BitSet.Struct other) => Equals(in other);

        /// <summary>
        /// Matches only a boxed Struct and compares its word.
        /// </summary>
        public override bool Equals(object? obj) => obj is Struct other && Equals(other);

        public override int GetHashCode() => 0;

        public override string ToString() => ToStringHelper.Create(this).AddValue(this.ToStringEnumerableCompact()).ToString();
    }
}
