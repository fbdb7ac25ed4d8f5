using System.Runtime.CompilerServices;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Binary;

public static class BitUtil
{
    public static int BitsCount(this int value)
    {
        value -= (value >> 1) & 0x55555555;
        value = (value & 0x33333333) + ((value >> 2) & 0x33333333);
        // SWAR popcount: pairs are counted, then nibbles, then bytes, and the multiply by
        // 0x01010101 adds all byte counts into the top byte. For 0xFF this gives 8.
        return ((value + (value >> 4) & 0xf0f0f0f) * 0x1010101) >> 24;
    }
    
    public static int BitsCount(this uint value)
    {
        value -= (value >> 1) & 0x55555555;
        value = (value & 0x33333333) + ((value >> 2) & 0x33333333);
        // Unsigned right shifts keep the sign bit from leaking into the counts when bit 31 is set.
        return ((((int)value + ((int)value >>> 4)) & 0xf0f0f0f) * 0x1010101) >>> 24;
    }

    public static int BitsCount(this ulong i)
    {
        i = i - ((i >> 1) & 0x5555555555555555L);
        i = (i & 0x3333333333333333L) + ((i >> 2) & 0x3333333333333333L);
        // 64-bit version; the multiply adds the eight byte counts into the top byte, which is read
        // with >> 56. unchecked allows the multiply to overflow.
        return (int) (unchecked(((i + (i >> 4)) & 0x0F0F0F0F0F0F0F0FL) * 0x0101010101010101L) >> 56);
    }

    /// <summary>
    /// This is only correct for a power of two, such as a mask from RightmostIndexMask or
    /// LeftmostIndexMask. The multiply places a unique 5-bit pattern in the top bits, and the table
    /// maps that pattern to the bit index.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int Log2(this uint value) => deBrujinSequenceUint[(int)unchecked((value * 0x077CB531) >>> 27)];

    /// <summary>
    /// 64-bit counterpart: the top 6 bits after the multiply index a 64-entry table. The input must
    /// have exactly one bit set, and 0 gives 0.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int Log2(this ulong value) => deBrujinSequenceUlong[unchecked(value * 0x022FDD63CC95386DL) >>> 58];

    /// <summary>
    /// Returns a value where the only bit set is that which is the rightmost bit in <paramref name="value"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ulong RightmostIndexMask(this ulong value) => value & (ulong)(-(long)value);

    /// <summary>
    /// Returns a value where the only bit set is that which is the rightmost bit in <paramref name="value"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint RightmostIndexMask(this uint value) => value & (uint)(-(int)value);

    /// <summary>
    /// Returns a value where the only bit set is that which is the leftmost bit in <paramref name="value"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static uint LeftmostIndexMask(this uint value)
    {
        // Smears the highest set bit into every lower position. Subtracting the value shifted
        // right by one then leaves only the top bit. 0 stays 0.
        value |= value >> 1;
        value |= value >> 2;
        value |= value >> 4;
        value |= value >> 8;
        value |= value >> 16;
        return value - (value >> 1);
    }

    /// <summary>
    /// Returns a value where the only bit set is that which is the leftmost bit in <paramref name="value"/>.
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
    /// Returns an index of the leftmost bit that bit is set at.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int LeftmostIndexBit(this uint value) => value.LeftmostIndexMask().Log2();

    /// <summary>
    /// Returns an index of the leftmost bit that bit is set at.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int LeftmostIndexBit(this ulong value) => value.LeftmostIndexMask().Log2();

    /// <summary>
    /// Returns an index of the rightmost bit that bit is set at.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int RightmostIndexBit(this uint value) => value.RightmostIndexMask().Log2();

    /// <summary>
    /// Returns an index of the rightmost bit that bit is set at.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int RightmostIndexBit(this ulong value) => value.RightmostIndexMask().Log2();

    public static BitIntEnumerator ToBitsEnumerator(this uint bitMask) => BitIntEnumerator.Create(bitMask);
    public static BitLongEnumerator ToBitsEnumerator(this ulong bitMask) => BitLongEnumerator.Create(bitMask);

    public static BitIntMasksEnumerator ToMasksEnumerator(this uint bitMask) => BitIntMasksEnumerator.Create(bitMask);
    public static BitLongMasksEnumerator ToMasksEnumerator(this ulong bitMask) => BitLongMasksEnumerator.Create(bitMask);
 
    public static string ToStringBitSet(this uint bitMask) => bitMask.ToBitsEnumerator().ToStringEnumerable();
    public static string ToStringBitSet(this ulong bitMask) => bitMask.ToBitsEnumerator().ToStringEnumerable();
    
    /// <summary>
    /// Return string containing bits of <paramref name="bitMask"/> as "1" and "0" characters.
    /// </summary>
    public static string ToStringBinary(this uint bitMask) => Convert.ToString((int) bitMask, 2);
    
    /// <summary>
    /// Return string containing bits of <paramref name="bitMask"/> as "1" and "0" characters.
    /// </summary>
    public static string ToStringBinary(this ulong bitMask) => Convert.ToString((long) bitMask, 2);

    // de Bruijn sequence
    // see https://en.wikipedia.org/wiki/De_Bruijn_sequence
    private static readonly int[] deBrujinSequenceUlong =
    [
         0,  1,  2, 53,  3,  7, 54, 27, 
         4, 38, 41,  8, 34, 55, 48, 28,
        62,  5, 39, 46, 44, 42, 22,  9,
        24, 35, 59, 56, 49, 18, 29, 11,
        63, 52,  6, 26, 37, 40, 33, 47,
        61, 45, 43, 21, 23, 58, 17, 10,
        51, 25, 36, 32, 60, 20, 57, 16,
        50, 31, 19, 15, 30, 14, 13, 12,
    ];

    /// <summary>
    /// The table order must match the multiplier above; changing either one breaks Log2.
    /// </summary>
    private static readonly int[] deBrujinSequenceUint =
    [
         0,  1, 28,  2, 29, 14, 24,  3,
        30, 22, 20, 15, 25, 17,  4,  8,
        31, 27, 13, 23, 21, 19, 16,  7,
        26, 12, 18,  6, 11,  5, 10,  9,
    ];

}
