/*
 * Exercises the licensing utility library piece by piece. It covers bit set ranges, collection
 * helpers, tuple comparers, unordered equality, exception rethrowing, a weighted average,
 * cancellation wrapping, a text graph and nested JSON reading.
 */
using Ralnonor.Licensing.Utilities.Binary;
using Ralnonor.Licensing.Utilities.Collection;
using Ralnonor.Licensing.Utilities.Common;
using Ralnonor.Licensing.Utilities.Common.EqualityComparer;
using Ralnonor.Licensing.Utilities.Common.Ordering;
using Ralnonor.Licensing.Utilities.Common.Weight;
using Ralnonor.Licensing.Utilities.Concurrency;
using Ralnonor.Licensing.Utilities.Json;
using Ralnonor.Licensing.Utilities.Strings;

namespace Service.Tests;

public class LicensingUtilitiesTests
{
    [Fact]
    public void BitSetRangesEndingAtTheLastWord()
    {
        var bitSet = BitSet.Create(64);
        // Range arguments are a start and an exclusive end. Add(0, 64) sets 64 bits, and Remove(1,
        // 64) clears bits 1 to 63, leaving only 0. Below, Add(2, 64) gives the 62 values 2 through
        // 63.
        bitSet.Add(0, 64);
        Assert.Equal(64, bitSet.Count);
        bitSet.Remove(1, 64);
        Assert.Equal([0], bitSet);

        var small = new BitSet.Struct();
        small.Add(2, 64);
        Assert.Equal(Enumerable.Range(2, 62), small);
    }

    [Fact]
    public void CollectionsHashDumpAndFlatten()
    {
        var counts = new HashSet<CountingSet<string>> { CountingSet<string>.Create(["a", "b", "a"]) };
        Assert.Contains(CountingSet<string>.Create(["a", "b", "a"]), counts);

        Assert.StartsWith("new Int32[][][] ", new[] { new[] { new[] { 1 } } }.ToStringCode());
        Assert.Equal(["x"], new[] { "x" }.ToArray(_ => 0, s => s, 0));

        // A two-dimensional array flattens row by row, so {{a,b},{c,d}} gives a, b, c, d. Row(1)
        // returns the second row.
        Assert.Equal(['a', 'b', 'c', 'd'], new[,] { { 'a', 'b' }, { 'c', 'd' } }.ToArray());
        Assert.Equal([false, true], new[,] { { true, false }, { false, true } }.Row(1));
    }

    [Fact]
    public void ComparersFollowTupleContents()
    {
        (int[], int) tuple1 = ([1, 2], 3), tuple2 = ([1, 2], 3);
        // The two tuples hold distinct array instances with equal items, so equality and hashing
        // must look into the arrays.
        Assert.True(DynamicEqualityComparer.Default.Equals(tuple1, tuple2));
        Assert.Equal(DynamicEqualityComparer.Default.GetHashCode(tuple1), DynamicEqualityComparer.Default.GetHashCode(tuple2));

        var ignoreCase = new ValueTupleEqualityComparer(StringComparer.OrdinalIgnoreCase);
        Assert.True(ignoreCase.Equals(("A", "b"), ("a", "B")));
        Assert.Equal(ignoreCase.GetHashCode(("A", "b")), ignoreCase.GetHashCode(("a", "B")));
        Assert.True(ignoreCase.Equals((object)null!, null!));
        Assert.False(ignoreCase.Equals(("a", "b"), (object)null!));
        var pairs = new KeyValuePairEqualityComparer(StringComparer.OrdinalIgnoreCase);
        Assert.Equal(pairs.GetHashCode(KeyValuePair.Create("A", "b")), pairs.GetHashCode(KeyValuePair.Create("a", "B")));

        // The lists are compared first, and 2 against 3 decides the order, so the second
        // components 5 and 0 are never reached.
        Assert.True(DynamicOrdering.Default.Compare((new List<int> { 1, 2 }, 5), (new List<int> { 1, 3 }, 0)) < 0);
    }

    [Fact]
    public void UnorderedEqualityTakesNullItems()
    {
        Assert.True(EqualsHelper.EqualUnordered(new object?[] { null, 1, null }, new object?[] { 1, null, null }));
        // Counts matter: one null and one 1 against two 1s is unequal, even though every item on
        // the right appears on the left.
        Assert.False(EqualsHelper.EqualUnordered(new object?[] { null, 1 }, new object?[] { 1, 1 }));
        Assert.True(EqualsHelper.EqualUnordered(new[] { null, "a" }, new[] { "a", null }));
    }

    [Fact]
    public void RethrowWithMessageTwiceKeepsTheException()
    {
        var original = new ApplicationException("original");
        var thrown = Assert.Throws<ApplicationException>(() =>
        {
            try
            {
                try
                {
                    throw original;
                }
                catch (ApplicationException e)
                {
                    e.Rethrow("inner");
                }
            }
            catch (ApplicationException e)
            {
                e.Rethrow("outer");
            }
        });
        // After two Rethrow calls with new messages, the caught exception must still be the
        // original instance.
        Assert.Same(original, thrown);
    }

    [Fact]
    public void SingleLocalAndWeightedValues()
    {
        var local = new SingleLocal<List<int>>();
        Assert.Empty(local.Value!);

        // An average of 2 with weight 3, increased by weight 1, gives weight 4 with the average
        // left at 2.
        var increased = Weighted<double>.FromAvg(2, 3).Increase(1);
        Assert.Equal(2, increased.Avg);
        Assert.Equal(4, increased.Weight);
    }

    [Fact]
    public async Task WithCancellationLeavesNothingOnTheToken()
    {
        using var cts = new CancellationTokenSource();
        // The warm-up loop keeps one-time costs out of the measurement. GetTotalMemory(true)
        // collects first, so only retained objects count. A limit of 5,000,000 bytes over 100,000
        // calls allows under 50 bytes per call.
        for (var i = 0; i < 1000; i++)
            await Task.CompletedTask.WithCancellationAsync(cts.Token);
        var before = GC.GetTotalMemory(true);
        for (var i = 0; i < 100_000; i++)
            await Task.CompletedTask.WithCancellationAsync(cts.Token);
        Assert.True(GC.GetTotalMemory(true) - before < 5_000_000);
    }

    [Fact]
    public void LogGraphScalesFromSmallestPositivePoint()
    {
        var rows = PseudoGraph.Draw([0.0, 10, 100], height: 4, logMode: true).Split(Environment.NewLine);
        // The top row of a four-row graph must start with two blanks and a star, so only the third
        // point, 100, reaches the top.
        Assert.Equal("  *", rows[0][..3]);
    }

    [Fact]
    public void JsonGetChildReadsANestedObject()
    {
        // The key is asked for as Inner while the JSON uses inner, so the lookup must match across
        // that casing difference.
        var child = new JsonDeserializer("""{"inner":{"name":"x"}}""").GetChild("Inner");
        Assert.Equal("x", child.GetString("Name"));
    }
}
