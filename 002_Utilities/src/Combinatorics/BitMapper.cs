/*
 * Moves masks between a compact bit layout and a wider layout in which some positions are skipped.
 * Inflate opens a zero at each skip position and shifts higher bits up, and Deflate closes those
 * gaps again. CreateFromBitSet takes the skip positions to be the zero bits of a bitset that lie
 * below the mask LeftmostIndexMask returns.
 */
using Utilities.Binary;
using Utilities.Strings;

namespace Utilities.Combinatorics;

public class BitMapper
{
    private readonly ulong skipSet;

    private BitMapper(ulong skipSet) => this.skipSet = skipSet;

    public static BitMapper Create(ulong skipSet) => new(skipSet);

    public static BitMapper CreateFromBitSet(ulong bitSet) => new(SkipSet(bitSet));

    public static ulong SkipSet(ulong bitSet) => ~bitSet & (BitUtil.LeftmostIndexMask(bitSet) - 1);

    public ulong Inflate(ulong mask)
    {
        var inflatedMask = mask;
        // Bits below the skip mask stay in place and bits at or above it move up by one. With skip
        // 0b0100, mask 0b0111 becomes 0b1011.
        foreach (var skipMask in skipSet.ToMasksEnumerator())
        {
            var lowMask = skipMask - 1;
            var highMask = ~lowMask;
            inflatedMask = ((inflatedMask & highMask) << 1) | (inflatedMask & lowMask);
        }

        return inflatedMask;
    }

    public ulong Deflate(ulong mask)
    {
        var deflatedMask = mask;
        var counter = 0;
        foreach (var skipMask in skipSet.ToMasksEnumerator())
        {
            // Shifting by counter moves the skip position down by the number of positions already
            // removed, which lines up when the masks arrive in ascending order.
            var lowMask = (skipMask >> counter) - 1;
            var highMask = ~lowMask;
            deflatedMask = ((deflatedMask & highMask) >> 1) | (deflatedMask&lowMask);
            counter++;
        }
        return deflatedMask;
    }

    public override string ToString() => ToStringHelper.Create(this).Add(skipSet.ToStringBitSet(), "Skip").ToString();
}
