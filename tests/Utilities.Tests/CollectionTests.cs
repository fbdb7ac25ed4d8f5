/*
 * Checks the general utility collections. It covers bit set ranges up to the capacity, the
 * OrDefault helpers on empty or unmatched input, counting set equality, the difference of two
 * sequences, and array flattening.
 */
using Utilities.Binary;
using Utilities.Collection;
using Xunit;

namespace Utilities.Tests;

public class CollectionTests
{
    [Fact]
    public void BitSetRangesReachTheLastBit()
    {
        var set = BitSet.Create(128);
        set.Add(0, 128);
        Assert.Equal(128, set.Count);
        // The end is exclusive: Add(0, 128) sets all 128 bits, and Remove(64, 128) clears the
        // upper half, leaving 0 through 63.
        set.Remove(64, 128);
        Assert.Equal(Enumerable.Range(0, 64), set);

        var small = new BitSet.Struct();
        small.Add(2, 64);
        Assert.Equal(Enumerable.Range(2, 62), small);
    }

    [Fact]
    public void OrDefaultHelpersReturnDefaultForNothing()
    {
        // A null sequence gives null. The other helpers give the element default: 0 for int, null
        // for string.
        Assert.Null(((IEnumerable<string>?)null).ToArrayOrNull());
        Assert.Equal(0, Array.Empty<int>().ToSingleOrDefault());
        Assert.Null(new[] { "a" }.ToSingleOrDefault(s => s == "b"));
        Assert.Equal(0, Array.Empty<int>().ToFirstOrDefault());
        Assert.Null(new[] { "a" }.ToFirstOrDefault(s => s == "b"));
    }

    [Fact]
    public void CountingSetsWithSameCountsAreEqualKeys()
    {
        var set = CountingSet<string>.Create(new[] { "a", "b", "a" });
        Assert.Contains(set, new HashSet<CountingSet<string>> { CountingSet<string>.Create(new[] { "a", "b", "a" }) });
        Assert.True(set.Equals(CountingSet<string>.Create(new[] { "b", "a", "a" })));
    }

    [Fact]
    public void DifferenceCountsRepeatedItemsOnce()
    {
        // {1, 2} against {2, 3, 3} leaves 1 and 3, with the repeated 3 reported once. Order() is
        // applied so the comparison does not depend on the order of the result.
        Assert.Equal(new[] { 1, 3 }, new[] { 1, 2 }.Difference(new[] { 2, 3, 3 }).Order());
    }

    [Fact]
    public void LegacyArrayHelpers()
    {
        Assert.StartsWith("new Int32[][][] ", new[] { new[] { new[] { 1 } } }.ToStringCode());
        Assert.Equal(new[] { "x" }, new[] { "x" }.ToArray(_ => 0, s => s, 0));
    }

    [Fact]
    public void TwoDimensionalArraysCopyWholeElements()
    {
        Assert.Equal("abcd".ToCharArray(), new[,] { { 'a', 'b' }, { 'c', 'd' } }.ToArray());
        Assert.Equal(new[] { false, true }, new[,] { { true, false }, { false, true } }.Row(1));
    }
}
