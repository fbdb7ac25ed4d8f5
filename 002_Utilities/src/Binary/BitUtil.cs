/*
 * Bit-manipulation helpers and set-of-small-integers types that keep membership as bits in 64-bit
 * words, with index n held in word n / 64 at bit n % 64. BitUtil supplies population counts,
 * isolation of the lowest or highest set bit, and a multiply-and-table Log2 that turns a one-bit
 * mask into its bit index; the set types chain these to find Min and Max and to enumerate members
 * in ascending order. BitSet is a heap class over a ulong array whose Capacity may leave the last
 * word partly unused, and its AddAll, Xor and Flip clear those trailing bits again. BitSet.Fixed
 * offers the same operations over a Span<ulong> and converts to a heap BitSet when it must be
 * enumerated as IEnumerable or printed. BitSet.Struct is a value type holding indices 0 to 63 in
 * one ulong. Set-combining methods work word by word, indexing both operands at the same position,
 * so operands are expected to have matching word counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using Utilities.Collection;
using Utilities.Precondition;
using Utilities.Strings;

namespace Utilities.Binary
{
    /// <summary>
    /// Extension methods on integer words; the Log2-based index helpers give a meaningful result
    /// only for a mask with one bit set, which the mask helpers produce.
    /// </summary>
    public static class BitUtil
    {
        /// <summary>
        /// Counts set bits by folding: first each 2-bit pair holds its own count, then each nibble,
        /// then the two nibbles are added. For 182 (10110110) the pairs become 01,10,01,01, the
        /// nibbles 0x32, and 0x32 + 0x03 masked to 0x0f gives 5.
        /// </summary>
        public static int BitsCount(this byte value)
        {
            value = (byte)(value - ((value >> 1) & 0x55));
            value = (byte)((value & 0x33) + ((value >> 2) & 0x33));
            return (value + (value >> 4)) & 0x0f;
        }

        /// <summary>
        /// Same three folding steps as the byte overload widened to 32 bits, with the final
        /// multiply and &gt;&gt; 24 adding the per-byte counts into one result. A negative value
        /// counts its sign bit too, so -1 gives 32.
        /// </summary>
        public static int BitsCount(this int value)
        {
            value = value - (value >> 1 & 1431655765);
            value = (value & 858993459) + (value >> 2 & 858993459);
            return (value + (value >> 4) & 252645135) * 16843009 >> 24;
        }

        /// <summary>
        /// Unsigned twin of the int overload; logical shifts bring in zeros, so the result matches
        /// the int form for the same bit pattern.
        /// </summary>
        public static int BitsCount(this uint value)
        {
            value = value - (value >> 1 & 1431655765);
            value = (value & 858993459) + (value >> 2 & 858993459);
            return (int)((value + (value >> 4) & 252645135) * 16843009 >> 24);
        }

        /// <summary>
        /// 64-bit form of the same steps, with the multiply and &gt;&gt; 56 collecting the eight
        /// per-byte counts; Count and CountZeroes on the set types sum this over their words.
        /// </summary>
        public static int BitsCount(this ulong i)
        {
            i = i - (i >> 1 & 6148914691236517205);
            i = (i & 3689348814741910323) + (i >> 2 & 3689348814741910323);
            return (int)((i + (i >> 4) & 1085102592571150095) * 72340172838076673 >> 56);
        }

        /// <summary>
        /// Lookup for the ulong Log2: indexed by the top six bits of the product computed there,
        /// each entry holding the bit index whose product lands on that slot.
        /// </summary>
        private static readonly int[] deBrujinSequenceUlong = {
            0, 1, 2, 53, 3, 7, 54, 27, 4, 38, 41, 8, 34, 55, 48, 28,
            62, 5, 39, 46, 44, 42, 22, 9, 24, 35, 59, 56, 49, 18, 29, 11,
            63, 52, 6, 26, 37, 40, 33, 47, 61, 45, 43, 21, 23, 58, 17, 10,
            51, 25, 36, 32, 60, 20, 57, 16, 50, 31, 19, 15, 30, 14, 13, 12
        };

        /// <summary>
        /// Lookup for the uint Log2, indexed by the top five bits of its product, so it has 32
        /// entries.
        /// </summary>
        private static readonly int[] deBrujinSequenceUint = {
            0, 1, 28, 2, 29, 14, 24, 3, 30, 22, 20, 15, 25, 17, 4, 8,
            31, 27, 13, 23, 21, 19, 16, 7, 26, 12, 18, 6, 11, 5, 10, 9
        };

        /// <summary>
        /// For a value with exactly one bit set, the multiply shifts the constant left by that
        /// bit's index, and the five bits left after &gt;&gt; 27 select the index from the table.
        /// Zero multiplies to 0 and reads table entry 0, so callers must rule out empty words
        /// themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Log2(this uint value) => deBrujinSequenceUint[unchecked(value * 0x077CB531U) >> 27];

        /// <summary>
        /// Same scheme for 64-bit words: the six bits left after &gt;&gt; 58 index the 64-entry
        /// table.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Log2(this ulong value) => deBrujinSequenceUlong[unchecked(value * 0x022FDD63CC95386DUL) >> 58];

        /// <summary>
        /// x &amp; -x in two's complement keeps only the lowest set bit: 12 (1100) gives 4 (100),
        /// and zero gives 0. The unchecked casts reinterpret bits, so words with the top bit set
        /// pass through instead of overflowing.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ulong RightmostIndexMask(this ulong value)
        {
            var signedValue = unchecked((long)value);
            var result = signedValue & -signedValue;
            return unchecked((ulong)result);
        }

        /// <summary>
        /// 32-bit form of the lowest-bit isolation; 0x80000000 yields itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static uint RightmostIndexMask(this uint value)
        {
            var signedValue = unchecked((int)value);
            var result = signedValue & -signedValue;
            return unchecked((uint)result);
        }

        /// <summary>
        /// The shifts smear the highest set bit into every lower position, then subtracting the
        /// value shifted by one leaves only that bit: 80 (1010000) smears to 127, and 127 - 63 =
        /// 64. Zero stays 0. Five shifts cover all 32 bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static uint LeftmostIndexMask(this uint value)
        {
            value |= value >> 1;
            value |= value >> 2;
            value |= value >> 4;
            value |= value >> 8;
            value |= value >> 16;
            return value - (value >> 1);
        }

        /// <summary>
        /// Adds a shift by 32 so the smear reaches all 64 bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ulong LeftmostIndexMask(this ulong value)
        {
            value |= value >> 1;
            value |= value >> 2;
            value |= value >> 4;
            value |= value >> 8;
            value |= value >> 16;
            value |= value >> 32;
            return value - (value >> 1);
        }

        /// <summary>
        /// Index of the highest set bit, e.g. 80 gives 6. An input of 0 also gives 0, so it cannot
        /// be told apart from 1 here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int LeftmostIndexBit(this uint value) => LeftmostIndexMask(value).Log2();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int LeftmostIndexBit(this ulong value) => LeftmostIndexMask(value).Log2();

        /// <summary>
        /// Index of the lowest set bit, e.g. 12 gives 2; 0 again gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int RightmostIndexBit(this uint value) => RightmostIndexMask(value).Log2();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int RightmostIndexBit(this ulong value) => RightmostIndexMask(value).Log2();

        public static BitIntEnumerator ToBitsEnumerator(this uint bitMask) => BitIntEnumerator.Create(bitMask);
        public static BitLongEnumerator ToBitsEnumerator(this ulong bitMask) => BitLongEnumerator.Create(bitMask);
        
        public static BitIntMasksEnumerator ToMasksEnumerator(this uint bitMask) => BitIntMasksEnumerator.Create(bitMask);
        public static BitLongMasksEnumerator ToMasksEnumerator(this ulong bitMask) => BitLongMasksEnumerator.Create(bitMask);

        /// <summary>
        /// Formats the set bit indices through the enumerator, not as digits; ToStringBinary gives
        /// the digit form.
        /// </summary>
        public static string ToStringBitSet(this uint bitMask) => ToBitsEnumerator(bitMask).ToStringEnumerable();
        public static string ToStringBitSet(this ulong bitMask) => ToBitsEnumerator(bitMask).ToStringEnumerable();

        /// <summary>
        /// The unchecked cast reinterprets the bits for Convert.ToString's base-2 overload; leading
        /// zeros are dropped, and a value with the top bit set prints all 32 (or 64) digits rather
        /// than a minus sign.
        /// </summary>
        public static string ToStringBinary(this uint bitMask) => Convert.ToString(unchecked((int)bitMask), 2);
        public static string ToStringBinary(this ulong bitMask) => Convert.ToString(unchecked((long)bitMask), 2);
    }

    /// <summary>
    /// Variable-size bit set whose Content words are public and may be written directly. Capacity
    /// is the logical size; the last word holds Capacity % 64 live bits, or all 64 when that
    /// remainder is 0.
    /// </summary>
    public class BitSet : IEnumerable<int>
    {
        /// <summary>
        /// Readonly only as a reference: the words are mutable, and Create(ulong[], int) stores the
        /// caller's array here as it is.
        /// </summary>
        public readonly ulong[] Content;
        public readonly int Capacity;

        /// <summary>
        /// Bits per word; Locate and every offset calculation divide or multiply by it.
        /// </summary>
        private const int ItemSize = 64;

        private BitSet(ulong[] content, int capacity)
        {
            Content = content;
            Capacity = capacity;
        }

        /// <summary>
        /// Rounds the word count up: capacity 100 needs (100 + 63) / 64 = 2 words, capacity 64
        /// needs 1, and capacity 0 gives an empty array.
        /// </summary>
        public static BitSet Create(int capacity) => new BitSet(new ulong[(capacity + ItemSize - 1) / ItemSize], capacity);
        /// <summary>
        /// Every index below capacity set; AddAll clears the bits past capacity in the last word.
        /// </summary>
        public static BitSet CreateFull(int capacity)
        {
            var result = Create(capacity);
            result.AddAll();
            return result;
        }
        /// <summary>
        /// Copies a LightBitSet bit by bit: bit b of its word i becomes index b + i * 64 in a set
        /// sized to the light set's Capacity.
        /// </summary>
        public static BitSet Create(LightBitSet lightBitSet)
        {
            var bitSet = Create(lightBitSet.Capacity);
            var content = lightBitSet.Content;
            for (var i = 0; i < content.Length; i++)
            {
                var valueLong = content[i];
                foreach (var bit in valueLong.ToBitsEnumerator())
                {
                    var shiftedIndex = bit + i * ItemSize;
                    bitSet.Set(shiftedIndex, true);
                }
            }

            return bitSet;
        }
        /// <summary>
        /// Stores the given array as Content after checking its length against the word count that
        /// size needs, so later writes through either reference are seen by both.
        /// </summary>
        public static BitSet Create(ulong[] content, int size)
        {
            Preconditions.EqualFast(content.Length, (size + ItemSize - 1) / ItemSize, nameof(content.Length));
            return new BitSet(content, size);
        }
        /// <summary>
        /// ToArray copies the span, so the result does not share storage with the Fixed set.
        /// </summary>
        public static BitSet Create(BitSet.Fixed bitSet) => new BitSet(bitSet.Content.ToArray(), bitSet.Size);
        public static BitSet Create(IEnumerable<int> values) => Create(values.ToArray());
        /// <summary>
        /// Capacity is one past the largest value, so {3, 70} builds a 71-bit, two-word set; a null
        /// or empty array gives an empty set of capacity 0.
        /// </summary>
        public static BitSet Create(params int[] values)
        {
            if (values.IsNullOrEmpty()) return Create(0);
            var capacity = values.Max() + 1;
            var result = Create(capacity);
            result.AddRange(values);
            return result;
        }

        public bool this[int index]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => Get(index);
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => Set(index, value);
        }

        /// <summary>
        /// Overwrites every word with the other set's; equal capacities guarantee both arrays have
        /// the same length.
        /// </summary>
        public void Slurp(BitSet bitSet)
        {
            Preconditions.EqualFast(Capacity, bitSet.Capacity, nameof(Capacity));
            for (var i = 0; i < Content.Length; i++)
            {
                Content[i] = bitSet.Content[i];
            }
        }

        /// <summary>
        /// Replaces the members with the given values and returns this set for chaining; each value
        /// must still fall within the existing words.
        /// </summary>
        public BitSet Slurp(IEnumerable<int> values)
        {
            Clear();
            AddRange(values);
            return this;
        }

        /// <summary>
        /// An index whose word lies past the array reads as absent instead of throwing, so probing
        /// beyond Capacity is allowed; an index inside the last word but past Capacity reads
        /// whatever bit is stored there.
        /// </summary>
        public bool Get(int index)
        {
            var (i, bit) = Locate(index);
            if (i >= Content.Length) return false;
            return (Content[i] & bit) != 0;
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

        /// <summary>
        /// No Capacity check: an index inside the last word but at or past Capacity sets a bit
        /// there, and one beyond the last word throws IndexOutOfRangeException.
        /// </summary>
        public void Add(int index)
        {
            var (i, bit) = Locate(index);
            Content[i] |= bit;
        }
        // indexTo is exclusive
        public void Add(int indexFrom, int indexToExc)
        {
            // An empty or reversed range changes nothing. Otherwise the start word gets bits from
            // indexFrom upward, the end word bits below indexToExc, and each word strictly between
            // is filled; e.g. Add(3, 8) ORs in 256 - 8 = 248, bits 3 to 7.
            if (indexFrom >= indexToExc) return;
            var (iFrom, bitFrom) = Locate(indexFrom);
            var (iTo, bitTo) = Locate(indexToExc);
            if (iFrom == iTo)
            {
                // Within one word, bitTo - bitFrom sets exactly bits from..to-1. If indexToExc
                // lands on the next word's bit 0, iTo differs, and the else branch leaves that
                // word untouched.
                Content[iFrom] |= bitTo - bitFrom;
            }
            else
            {
                // ulong.MaxValue - bitFrom + 1 is 2^64 - bitFrom, every bit at or above bitFrom's
                // position: for indexFrom 60 that is bits 60 to 63.
                Content[iFrom] |= ulong.MaxValue - bitFrom + 1;
                // Sets the bits below the exclusive end in the last word. When indexToExc is bit 0
                // of a word there is nothing to set, and that word may lie past the end of Content.
                if (bitTo > 1) Content[iTo] |= bitTo - 1;
                // Whole words between the two ends: Add(60, 130) fills word 1 here after setting
                // bits 60 to 63 of word 0 and bits 0 and 1 (indices 128, 129) of word 2.
                for (var i = iFrom + 1; i < iTo; i++)
                {
                    Content[i] = ulong.MaxValue;
                }
            }
        }
        /// <summary>
        /// Same bounds behaviour as Add(int): no Capacity check, and a word index past the array
        /// throws.
        /// </summary>
        public void Remove(int index)
        {
            var (i, bit) = Locate(index);
            Content[i] &= ~bit;
        }

        // indexTo is exclusive
        public void Remove(int indexFrom, int indexToExc)
        {
            // Mirror of the range Add with each mask complemented and ANDed, so only bits in
            // [indexFrom, indexToExc) are cleared and neighbouring bits keep their values.
            if (indexFrom >= indexToExc) return;
            var (iFrom, bitFrom) = Locate(indexFrom);
            var (iTo, bitTo) = Locate(indexToExc);
            if (iFrom == iTo)
            {
                Content[iFrom] &= ~(bitTo - bitFrom);
            }
            else
            {
                Content[iFrom] &= ~(ulong.MaxValue - bitFrom + 1);
                // Skipped when indexToExc is bit 0 of its word, so a range ending exactly on a
                // word boundary never touches the following word.
                if (bitTo > 1) Content[iTo] &= ~(bitTo - 1);
                for (var i = iFrom + 1; i < iTo; i++)
                {
                    Content[i] = 0;
                }
            }
        }

        /// <summary>
        /// Toggles one bit with XOR; the same array bounds apply as for Add.
        /// </summary>
        public void Flip(int index)
        {
            var (i, bit) = Locate(index);
            Content[i] ^= bit;
        }

        /// <summary>
        /// Adds values one at a time, so duplicates are harmless and order does not matter.
        /// </summary>
        public void AddRange(IEnumerable<int> values)
        {
            foreach (var value in values)
            {
                Add(value);
            }
        }

        /// <summary>
        /// Fills every word, then keeps only the low Capacity % 64 bits of the last one: capacity
        /// 100 keeps bits 0 to 35 of word 1, indices 64 to 99. A remainder of 0 means the last word
        /// is fully live, and the mask is skipped because (1UL &lt;&lt; 0) - 1 would clear it.
        /// </summary>
        public void AddAll()
        {
            for (var i = 0; i < Content.Length; i++)
            {
                Content[i] = ulong.MaxValue;
            }

            var unusedBits = Capacity % ItemSize;
            if (unusedBits != 0)
            {
                Content[^1] &= (1UL << unusedBits) - 1;
            }
        }

        public void AddRange(BitSet set) => Or(set);

        public void RemoveRange(IEnumerable<int> values)
        {
            foreach (var value in values)
            {
                Remove(value);
            }
        }

        /// <summary>
        /// Loops over the argument's words, so this set needs at least as many words as set;
        /// clearing can never add bits past Capacity.
        /// </summary>
        public void RemoveRange(BitSet set)
        {
            for (var i = 0; i < set.Content.Length; i++)
            {
                Content[i] &= ~set.Content[i];
            }
        }

        public void RetainRange(BitSet set) => And(set);

        /// <summary>
        /// True as soon as one word pair shares a bit; the loop runs over this set's words, so set
        /// needs at least as many.
        /// </summary>
        public bool Intersects(BitSet set)
        {
            for (var i = 0; i < Content.Length; i++)
            {
                if ((Content[i] & set.Content[i]) != 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Subset test: a bit present in set but missing here makes ~Content &amp; set nonzero. An
        /// empty argument always gives true.
        /// </summary>
        public bool Contains(BitSet set)
        {
            for (var i = 0; i < set.Content.Length; i++)
            {
                if ((~Content[i] & set.Content[i]) != 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// In-place intersection over this set's words; set needs at least as many words.
        /// </summary>
        public void And(BitSet set)
        {
            for (var i = 0; i < Content.Length; i++)
            {
                Content[i] &= set.Content[i];
            }
        }

        /// <summary>
        /// In-place union over this set's words; set needs at least as many words.
        /// </summary>
        public void Or(BitSet set)
        {
            for (var i = 0; i < Content.Length; i++)
            {
                Content[i] |= set.Content[i];
            }
        }

        /// <summary>
        /// In-place symmetric difference, then the bits past Capacity in the last word are cleared
        /// with the same mask as AddAll.
        /// </summary>
        public void Xor(BitSet set)
        {
            for (var i = 0; i < Content.Length; i++)
            {
                Content[i] ^= set.Content[i];
            }

            var unusedBits = Capacity % ItemSize;
            if (unusedBits != 0)
            {
                Content[^1] &= (1UL << unusedBits) - 1;
            }
        }

        /// <summary>
        /// Complements the set within Capacity: with capacity 100 and no members the result holds
        /// all 100 indices and Count is 100, not 128, because the trailing 28 bits are cleared
        /// again.
        /// </summary>
        public void Flip()
        {
            for (var i = 0; i < Content.Length; i++)
            {
                Content[i] = ~Content[i];
            }

            var unusedBits = Capacity % ItemSize;
            if (unusedBits != 0)
            {
                Content[^1] &= (1UL << unusedBits) - 1;
            }
        }

        public void Clear()
        {
            for (var i = 0; i < Content.Length; i++)
            {
                Content[i] = 0;
            }
        }

        /// <summary>
        /// Lazily yields the items whose position in the sequence is a member. Positions past the
        /// last word read as absent through Get, so a longer sequence simply yields nothing more.
        /// </summary>
        public IEnumerable<T> Filter<T>(IEnumerable<T> enumerable)
        {
            var index = 0;
            foreach (var item in enumerable)
            {
                if (this[index])
                    yield return item;
                index++;
            }
        }

        /// <summary>
        /// Skips empty words from the low end and takes the lowest bit of the first nonzero one:
        /// words {0, 8} give 3 + 64 = 67. An empty set returns -1.
        /// </summary>
        public int Min()
        {
            var i = 0;
            while (i < Content.Length && Content[i] == 0)
                i++;
            if (i == Content.Length) return -1;
            return BitUtil.RightmostIndexBit(Content[i]) + i * ItemSize;
        }

        /// <summary>
        /// Scans from the high end; -1 when empty. The nonzero test matters because
        /// LeftmostIndexBit(0) returns 0.
        /// </summary>
        public int Max()
        {
            var i = Content.Length - 1;
            while (i >= 0 && Content[i] == 0)
                i--;
            if (i < 0) return -1;
            return BitUtil.LeftmostIndexBit(Content[i]) + i * ItemSize;
        }

        /// <summary>
        /// Splits an index into word position and single-bit mask: 130 gives word 2 and 1UL
        /// &lt;&lt; 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private (int i, ulong bit) Locate(int index)
        {
            var i = index / ItemSize;
            var subIndex = index % ItemSize;
            var bit = 1UL << subIndex;
            return (i, bit);
        }

        /// <summary>
        /// Each operator copies set1 and applies the matching in-place method to the copy, so the
        /// size requirements of that method apply.
        /// </summary>
        public static BitSet operator +(in BitSet set1, in BitSet set2)
        {
            var result = set1.Copy();
            result.AddRange(set2);
            return result;
        }
        public static BitSet operator -(in BitSet set1, in BitSet set2)
        {
            var result = set1.Copy();
            result.RemoveRange(set2);
            return result;
        }
        public static BitSet operator &(in BitSet set1, in BitSet set2)
        {
            var result = set1.Copy();
            result.And(set2);
            return result;
        }
        public static BitSet operator |(in BitSet set1, in BitSet set2)
        {
            var result = set1.Copy();
            result.Or(set2);
            return result;
        }
        public static BitSet operator ^(in BitSet set1, in BitSet set2)
        {
            var result = set1.Copy();
            result.Xor(set2);
            return result;
        }
        /// <summary>
        /// Complements within set's Capacity, as Flip does.
        /// </summary>
        public static BitSet operator ~(in BitSet set)
        {
            var result = set.Copy();
            result.Flip();
            return result;
        }

        /// <summary>
        /// Sums the population count of every word, so it counts any stored bit, including one set
        /// past Capacity in the last word.
        /// </summary>
        public int Count
        {
            get
            {
                var count = 0;
                foreach (var valueLong in Content)
                {
                    count += valueLong.BitsCount();
                }
                return count;
            }
        }

        /// <summary>
        /// Counts absent indices below Capacity: each word is complemented and the last is masked
        /// to its live bits, so capacity 100 with 10 members gives 90.
        /// </summary>
        public int CountZeroes
        {
            get
            {
                var count = 0;
                var unusedBits = Capacity % ItemSize;
                for (var i = 0; i < Content.Length; i++)
                {
                    var valueLong = ~Content[i];
                    if (unusedBits != 0 && i == Content.Length - 1)
                    {
                        valueLong &= (1UL << unusedBits) - 1;
                    }
                    count += valueLong.BitsCount();
                }
                return count;
            }
        }

        public BitSet Copy() => new BitSet(Content.DeepCopy(), Capacity);

        /// <summary>
        /// Returns false at the first nonzero word; a capacity-0 set has no words and counts as
        /// empty.
        /// </summary>
        public bool IsEmpty()
        {
            foreach (var valueLong in Content)
            {
                if (valueLong != 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Complements each word and masks the last to its live bits, so bits past Capacity do not
        /// affect the result; a capacity-0 set counts as full.
        /// </summary>
        public bool IsFull()
        {
            var unusedBits = Capacity % ItemSize;
            for (var i = 0; i < Content.Length; i++)
            {
                var valueLong = ~Content[i];
                if (unusedBits != 0 && i == Content.Length - 1)
                {
                    valueLong &= (1UL << unusedBits) - 1;
                }
                if (valueLong != 0) return false;
            }
            return true;
        }

        /// <summary>
        /// Different capacities are never equal; otherwise words are compared in order and the
        /// first differing word ends in false.
        /// </summary>
        protected bool Equals(BitSet other)
        {
            if (Capacity != other.Capacity) return false;
            var unusedBits = Capacity % ItemSize;
            for (var i = 0; i < Content.Length; i++)
            {
                if (Content[i] != other.Content[i])
                {
                    if (unusedBits != 0 && i == Content.Length - 1)
                    {
                        var mask = (1UL << unusedBits) - 1;
                        if ((Content[i] & mask) != (other.Content[i] & mask)) return false;
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Requires the exact runtime type, so an instance of a derived type never equals a plain
        /// BitSet.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((BitSet)obj);
        }

        /// <summary>
        /// Every set returns the same hash, which agrees with Equals for any content; hash-based
        /// collections then tell sets apart only through Equals.
        /// </summary>
        public override int GetHashCode() => 0;

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>
        /// Members come out in ascending order, read from the live Content array.
        /// </summary>
        public IEnumerator<int> GetEnumerator() => new BitSetEnumerator(Content);

        public override string ToString() => ToStringHelper.Create(this).AddValue(this.ToStringEnumerableCompact()).ToString();

        /// <summary>
        /// Walks the words once, keeping a working copy of the current word and peeling off its
        /// lowest bit per step; index is the position of the next word to load.
        /// </summary>
        private struct BitSetEnumerator : IEnumerator<int>
        {
            private readonly ulong[] bitSet;

            public int Current { get; private set; }

            private int index;
            private ulong content;

            public BitSetEnumerator(ulong[] bitSet)
            {
                // Zeroes index, content and Current before the array is stored, since a struct
                // constructor must assign every field.
                this = default;
                this.bitSet = bitSet;
            }

            public bool MoveNext()
            {
                // Loads words until a nonzero one is found, so index - 1 below is the word just
                // loaded. For words {0, 5} the first call loads both and reports 64, the next
                // reports 66, and the third finds nothing left and returns false.
                while (content == 0)
                {
                    if (index == bitSet.Length) return false;
                    content = bitSet[index++];
                }
                var mask = BitUtil.RightmostIndexMask(content);
                content &= ~mask;
                this.Current = mask.Log2() + ItemSize * (index - 1);
                return true;
            }

            /// <summary>
            /// Back to before the first word; the array reference is kept.
            /// </summary>
            public void Reset()
            {
                index = 0;
                content = 0;
                Current = default;
            }

            object IEnumerator.Current => Current;

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Stack-only view over a Span&lt;ulong&gt; with the same word layout as BitSet, with Size
        /// in the role of Capacity. As a ref struct it cannot implement IEnumerable or be boxed, so
        /// GetEnumerable and ToString first build a heap BitSet.
        /// </summary>
        public readonly ref struct Fixed
        {
            public readonly Span<ulong> Content;
            public readonly int Size;

            private const int ItemSize = 64;

            /// <summary>
            /// Only Copy calls this constructor within the type.
            /// </summary>
            private Fixed(Span<ulong> content, int size)
            {
                Content = content;
                Size = size;
            }

            /// <summary>
            /// Builds a heap BitSet, not a Fixed, with the same rounded-up word count as
            /// BitSet.Create.
            /// </summary>
            public static BitSet Create(int size) => new BitSet(new ulong[(size + ItemSize - 1) / ItemSize], size);
            public static BitSet CreateFull(int size)
            {
                var content = new ulong[(size + ItemSize - 1) / ItemSize];
                for (var i = 0; i < content.Length; i++)
                {
                    content[i] = ulong.MaxValue;
                }
                // clear unused bits in the last item
                var unusedBits = content.Length * ItemSize - size;
                // The unused count is taken directly: size 100 uses 2 words and leaves 28 unused,
                // so the mask keeps 64 - 28 = 36 low bits, the same result BitSet.AddAll reaches
                // from 100 % 64.
                if (unusedBits > 0)
                {
                    content[^1] &= (1UL << (ItemSize - unusedBits)) - 1;
                }
                return new BitSet(content, size);
            }
            /// <summary>
            /// Same bit-by-bit copy as BitSet.Create(LightBitSet), returning a heap BitSet.
            /// </summary>
            public static BitSet Create(LightBitSet lightBitSet)
            {
                var bitSet = Create(lightBitSet.Capacity);
                var content = lightBitSet.Content;
                for (var i = 0; i < content.Length; i++)
                {
                    var valueLong = content[i];
                    foreach (var bit in valueLong.ToBitsEnumerator())
                    {
                        var shiftedIndex = bit + i * ItemSize;
                        bitSet.Set(shiftedIndex, true);
                    }
                }

                return bitSet;
            }
            public static BitSet Create(ulong[] content, int size)
            {
                // Stores the array without copying, after the same length check as the BitSet
                // overload.
                Preconditions.EqualFast(content.Length, (size + ItemSize - 1) / ItemSize, nameof(content.Length));
                return new BitSet(content, size);
            }
            public static BitSet Create(IEnumerable<int> values) => Create(values.ToArray());
            public static BitSet Create(params int[] values)
            {
                // Unlike the BitSet overload, a null or empty array returns null here rather than
                // an empty set.
                if (values.IsNullOrEmpty()) return null;
                var capacity = values.Max() + 1;
                var result = Create(capacity);
                result.AddRange(values);
                return result;
            }

            public bool this[int index]
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => Get(index);
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                set => Set(index, value);
            }

            public Fixed Slurp(IEnumerable<int> values)
            {
                // Writes land in the span's underlying memory; the returned value is a copy of
                // this struct over the same span.
                Clear();
                AddAll(values);
                return this;
            }

            /// <summary>
            /// No past-the-end guard, unlike BitSet.Get: an index beyond the span throws
            /// IndexOutOfRangeException.
            /// </summary>
            public bool Get(int index)
            {
                var (i, bit) = Locate(index);
                return (Content[i] & bit) != 0;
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

            /// <summary>
            /// Allowed on a readonly struct because the Span indexer returns a reference into the
            /// underlying memory; only the Span field itself is fixed.
            /// </summary>
            public void Add(int index)
            {
                var (i, bit) = Locate(index);
                Content[i] |= bit;
            }
            // indexTo is exclusive
            public void Add(int indexFrom, int indexToExc)
            {
                // Same range logic as BitSet.Add(int, int): bitTo - bitFrom within one word, split
                // masks plus whole-word fill across words.
                if (indexFrom >= indexToExc) return;
                var (iFrom, bitFrom) = Locate(indexFrom);
                var (iTo, bitTo) = Locate(indexToExc);
                if (iFrom == iTo)
                {
                    Content[iFrom] |= bitTo - bitFrom;
                }
                else
                {
                    Content[iFrom] |= ulong.MaxValue - bitFrom + 1;
                    if (bitTo > 1) Content[iTo] |= bitTo - 1;
                    for (var i = iFrom + 1; i < iTo; i++)
                    {
                        Content[i] = ulong.MaxValue;
                    }
                }
            }
            public void Remove(int index)
            {
                var (i, bit) = Locate(index);
                Content[i] &= ~bit;
            }

            // indexTo is exclusive
            public void Remove(int indexFrom, int indexToExc)
            {
                // Complemented masks of the range Add; a range ending on bit 0 of a word leaves
                // that word alone.
                if (indexFrom >= indexToExc) return;
                var (iFrom, bitFrom) = Locate(indexFrom);
                var (iTo, bitTo) = Locate(indexToExc);
                if (iFrom == iTo)
                {
                    Content[iFrom] &= ~(bitTo - bitFrom);
                }
                else
                {
                    Content[iFrom] &= ~(ulong.MaxValue - bitFrom + 1);
                    if (bitTo > 1) Content[iTo] &= ~(bitTo - 1);
                    for (var i = iFrom + 1; i < iTo; i++)
                    {
                        Content[i] = 0;
                    }
                }
            }

            public void Flip(int index)
            {
                var (i, bit) = Locate(index);
                Content[i] ^= bit;
            }

            public void AddAll(IEnumerable<int> values)
            {
                foreach (var value in values)
                {
                    Add(value);
                }
            }

            public void AddAll(BitSet.Fixed set) => Or(set);

            public void RemoveAll(IEnumerable<int> values)
            {
                foreach (var value in values)
                {
                    Remove(value);
                }
            }

            /// <summary>
            /// Loops over this span's length, so set needs at least as many words.
            /// </summary>
            public void RemoveAll(BitSet.Fixed set)
            {
                for (var i = 0; i < Content.Length; i++)
                {
                    Content[i] &= ~set.Content[i];
                }
            }

            public void RetainAll(BitSet.Fixed set) => And(set);

            public bool Intersects(BitSet.Fixed set)
            {
                for (var i = 0; i < Content.Length; i++)
                {
                    if ((Content[i] & set.Content[i]) != 0)
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Subset test over this span's words; words of set beyond them are not examined.
            /// </summary>
            public bool Contains(BitSet.Fixed set)
            {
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
                {
                    Content[i] &= set.Content[i];
                }
            }

            public void Or(BitSet.Fixed set)
            {
                for (var i = 0; i < Content.Length; i++)
                {
                    Content[i] |= set.Content[i];
                }
            }

            /// <summary>
            /// Word-wise XOR with no mask applied to the last word afterwards.
            /// </summary>
            public void Xor(BitSet.Fixed set)
            {
                for (var i = 0; i < Content.Length; i++)
                {
                    Content[i] ^= set.Content[i];
                }
            }

            /// <summary>
            /// Inverts every word, including bits past Size in the last word, so Count afterwards
            /// covers those positions too.
            /// </summary>
            public void Flip()
            {
                for (var i = 0; i < Content.Length; i++)
                {
                    Content[i] = ~Content[i];
                }
            }

            public void Clear()
            {
                for (var i = 0; i < Content.Length; i++)
                {
                    Content[i] = 0;
                }
            }

            /// <summary>
            /// Same scan as BitSet.Min; -1 for an empty or all-zero span.
            /// </summary>
            public int Min()
            {
                var i = 0;
                while (i < Content.Length && Content[i] == 0)
                    i++;
                if (i == Content.Length) return -1;
                return BitUtil.RightmostIndexBit(Content[i]) + i * ItemSize;
            }

            public int Max()
            {
                var i = Content.Length - 1;
                while (i >= 0 && Content[i] == 0)
                    i--;
                if (i < 0) return -1;
                return BitUtil.LeftmostIndexBit(Content[i]) + i * ItemSize;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            private (int i, ulong bit) Locate(int index)
            {
                var i = index / ItemSize;
                var subIndex = index % ItemSize;
                var bit = 1UL << subIndex;
                return (i, bit);
            }

            /// <summary>
            /// Copy gives a Fixed over a fresh array and the in-place method runs on that, so
            /// set1's memory is not written.
            /// </summary>
            public static BitSet.Fixed operator +(in BitSet.Fixed set1, in BitSet.Fixed set2)
            {
                var result = set1.Copy();
                result.AddAll(set2);
                return result;
            }
            public static BitSet.Fixed operator -(in BitSet.Fixed set1, in BitSet.Fixed set2)
            {
                var result = set1.Copy();
                result.RemoveAll(set2);
                return result;
            }
            public static BitSet.Fixed operator &(in BitSet.Fixed set1, in BitSet.Fixed set2)
            {
                var result = set1.Copy();
                result.And(set2);
                return result;
            }
            public static BitSet.Fixed operator |(in BitSet.Fixed set1, in BitSet.Fixed set2)
            {
                var result = set1.Copy();
                result.Or(set2);
                return result;
            }
            public static BitSet.Fixed operator ^(in BitSet.Fixed set1, in BitSet.Fixed set2)
            {
                var result = set1.Copy();
                result.Xor(set2);
                return result;
            }
            public static BitSet.Fixed operator ~(in BitSet.Fixed set)
            {
                var result = set.Copy();
                result.Flip();
                return result;
            }

            /// <summary>
            /// Population count over every word, bits past Size included.
            /// </summary>
            public int Count
            {
                get
                {
                    var count = 0;
                    foreach (var valueLong in Content)
                    {
                        count += valueLong.BitsCount();
                    }
                    return count;
                }
            }

            /// <summary>
            /// ToArray allocates a new array, so the copy and the original no longer share words.
            /// </summary>
            public BitSet.Fixed Copy() => new BitSet.Fixed(Content.ToArray(), Size);

            public bool IsEmpty()
            {
                foreach (var valueLong in Content)
                {
                    if (valueLong != 0)
                        return false;
                }
                return true;
            }

            /// <summary>
            /// Compares against a heap BitSet: Size must equal its Capacity, then words are
            /// compared in order up to this span's length.
            /// </summary>
            public bool Equals(BitSet other)
            {
                if (Size != other.Capacity) return false;
                for (var i = 0; i < Content.Length; i++)
                {
                    if (Content[i] != other.Content[i])
                    {
                        if (i == Content.Length - 1)
                        {
                            var r = Size % ItemSize;
                            var mask = 1UL << (r - 1);
                            if ((Content[i] & mask) != (other.Content[i] & mask)) return false;
                        }
                        return false;
                    }
                }
                return true;
            }

            public override int GetHashCode() => 0;

            /// <summary>
            /// Span-based twin of BitSet's enumerator; foreach over a Fixed finds it through the
            /// GetEnumerator pattern, since this ref struct implements no interface.
            /// </summary>
            public ref struct BitSetEnumerator
            {
                private readonly Span<ulong> bitSet;

                public int Current { get; private set; }

                private int index;
                private ulong content;

                public BitSetEnumerator(Span<ulong> bitSet)
                {
                    this = default;
                    this.bitSet = bitSet;
                }

                public bool MoveNext()
                {
                    // Same loading step as the heap enumerator: skip zero words, then index - 1
                    // names the word whose lowest bit is reported.
                    while (content == 0)
                    {
                        if (index == bitSet.Length) return false;
                        content = bitSet[index++];
                    }
                    var mask = BitUtil.RightmostIndexMask(content);
                    content &= ~mask;
                    this.Current = mask.Log2() + ItemSize * (index - 1);
                    return true;
                }

                public void Reset()
                {
                    index = 0;
                    content = 0;
                    Current = default;
                }

                public void Dispose()
                {
                }
            }

            public BitSetEnumerator GetEnumerator() => new BitSetEnumerator(Content);
            /// <summary>
            /// Copies into a heap BitSet so the members can be returned as IEnumerable&lt;int&gt;,
            /// which a span cannot be captured in.
            /// </summary>
            public IEnumerable<int> GetEnumerable() => BitSet.Create(this);

            public override string ToString() => ToStringHelper.Create(nameof(Fixed)).AddValue(BitSet.Create(this).ToStringEnumerableCompact()).ToString();
        }


        /// <summary>
        /// Value-type set of indices 0 to 63 in one ulong; assignment copies the whole set, so
        /// copies never share state.
        /// </summary>
        public struct Struct : IEquatable<BitSet.Struct>, IEnumerable<int>
        {
            private ulong content;

            public bool this[int index]
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => Get(index);
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                set => Set(index, value);
            }

            /// <summary>
            /// The arithmetic shift right brings the bit to position 0, then &lt;&lt; 63 discards
            /// everything else: content 4 (100) with index 2 gives 1 &lt;&lt; 63, nonzero, so true;
            /// index 1 gives 2 &lt;&lt; 63, which is 0. Shift counts are taken mod 64, so index 64
            /// reads bit 0.
            /// </summary>
            public bool Get(int index) => (long)content >> index << 63 != 0;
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

            /// <summary>
            /// Shift counts are taken mod 64, so index 64 sets bit 0 and -1 sets bit 63.
            /// </summary>
            public void Add(int index) => content |= 1UL << index;
            /// <summary>
            /// Mask of bits [indexFrom, indexToExc). For example, 2..5 gives 32 - 4 = 28, which is
            /// bits 2, 3 and 4. Shift counts are taken mod 64, so indexToExc of 64 uses 0 (2^64
            /// wrapped) rather than the shift, and the range reaches bit 63.
            /// </summary>
            public void Add(int indexFrom, int indexToExc) => content |= (indexToExc < ItemSize ? 1UL << indexToExc : 0) - (1UL << indexFrom);

            public void AddAll(in BitSet.Struct set) => Or(set);
            public void AddAll(IEnumerable<int> values)
            {
                foreach (var value in values)
                {
                    Add(value);
                }
            }
            public void Remove(int index) => content &= ~(1UL << index);

            /// <summary>
            /// Clears every member of set by ANDing with its complement: {1, 2, 5} minus {2} leaves
            /// {1, 5}.
            /// </summary>
            public void RemoveAll(in BitSet.Struct set) => And(~set);
            public void RemoveAll(IEnumerable<int> values)
            {
                foreach (var value in values)
                {
                    Remove(value);
                }
            }


            public void And(in BitSet.Struct set) => content &= set.content;
            public void Or(in BitSet.Struct set) => content |= set.content;
            public void Xor(in BitSet.Struct set) => content ^= set.content;
            public void Flip() => content = ~content;

            /// <summary>
            /// Index of the lowest member; an empty set also returns 0, like a set holding only 0,
            /// because Log2 of 0 reads table entry 0.
            /// </summary>
            public int Lowest() => BitUtil.RightmostIndexBit(content);
            /// <summary>
            /// Index of the highest member; an empty set also returns 0.
            /// </summary>
            public int Highest() => BitUtil.LeftmostIndexBit(content);

            /// <summary>
            /// result = set1 copies the struct, so the in-place call leaves set1 unchanged; the
            /// other operators rely on the same copy.
            /// </summary>
            public static BitSet.Struct operator +(in BitSet.Struct set1, in BitSet.Struct set2)
            {
                var result = set1;
                result.AddAll(set2);
                return result;
            }
            public static BitSet.Struct operator -(in BitSet.Struct set1, in BitSet.Struct set2)
            {
                var result = set1;
                result.RemoveAll(set2);
                return result;
            }
            public static BitSet.Struct operator &(in BitSet.Struct set1, in BitSet.Struct set2)
            {
                var result = set1;
                result.And(set2);
                return result;
            }
            public static BitSet.Struct operator |(in BitSet.Struct set1, in BitSet.Struct set2)
            {
                var result = set1;
                result.Or(set2);
                return result;
            }
            public static BitSet.Struct operator ^(in BitSet.Struct set1, in BitSet.Struct set2)
            {
                var result = set1;
                result.Xor(set2);
                return result;
            }
            public static BitSet.Struct operator ~(in BitSet.Struct set)
            {
                var result = set;
                result.Flip();
                return result;
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
            /// <summary>
            /// The ulong is passed by value, so the enumerator sees the content as of this call and
            /// later changes to the struct do not affect it.
            /// </summary>
            public BitLongEnumerator GetFastEnumerator() => content.ToBitsEnumerator();
            public IEnumerator<int> GetEnumerator() => GetFastEnumerator();

            /// <summary>
            /// Equal exactly when the 64-bit words match.
            /// </summary>
            public bool Equals(in BitSet.Struct other) => content == other.content;
            public bool Equals(BitSet.Struct other) => Equals(in other);
            public override bool Equals(object obj) => obj is BitSet.Struct other && Equals(other);
            /// <summary>
            /// Constant hash, consistent with Equals for every value.
            /// </summary>
            public override int GetHashCode() => 0;

            public override string ToString() => ToStringHelper.Create(this).AddValue(this.ToStringEnumerableCompact()).ToString();
        }
    }
}
