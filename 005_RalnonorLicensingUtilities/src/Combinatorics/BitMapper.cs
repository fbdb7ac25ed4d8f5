/*
 * Maps bit masks between a dense numbering and a sparse one with gaps at the positions in skipSet.
 * Inflate opens a zero gap at each skipped position and Deflate closes the gaps again;
 * CreateFromBitSet takes the gaps from the zero bits of a bit set.
 */
using Ralnonor.Licensing.Utilities.Binary;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Combinatorics;

public class BitMapper
{
    private readonly ulong skipSet;

    private BitMapper(ulong skipSet)
    {
        this.skipSet = skipSet;
    }

    public static BitMapper Create(ulong skipSet)
    {
        return new BitMapper(skipSet);
    }

    public static BitMapper CreateFromBitSet(ulong bitSet)
    {
        return new BitMapper(SkipSet(bitSet));
    }
    
    public ulong Inflate(ulong mask)
    {
        ulong inflated = mask;

        foreach (ulong skip in skipSet.ToMasksEnumerator())
        {
            ulong lowMask = skip - 1UL;
            ulong highMask = ~lowMask;

            // With skip mask 0b100, lowMask is 0b011, so mask 0b111 becomes 0b1011, and Deflate
            // turns it back into 0b111.
            inflated = ((inflated & highMask) << 1) | (inflated & lowMask);
        }

        return inflated;
    }

    public ulong Deflate(ulong mask)
    {
        ulong deflated = mask;
        int deflation = 0;

        foreach (ulong skip in skipSet.ToMasksEnumerator())
        {
            // Each earlier removal moved the higher bits down one place, so the skip mask is
            // shifted right by the number of removals made so far.
            var lowMask = (skip >> deflation) - 1UL;
            ulong highMask = ~lowMask;

            deflated = ((deflated & highMask) >> 1) | (deflated & lowMask);
            
            deflation++;
        }

        return deflated;
    }

    public static ulong SkipSet(ulong bitSet)
    {
        return ~bitSet & (bitSet.LeftmostIndexMask() - 1UL);
    }

    public override string ToString()
    {
        return ToStringHelper.Create(this)
            .Add(skipSet.ToStringBitSet(), "Skip")
            .ToString();
    }
}
