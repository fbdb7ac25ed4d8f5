/*
 * Unit tests that pin the behaviour of the library's comparers, optional values, per-instance
 * locals, unordered equality, the text graph and parallel enumeration. Each fact builds its own
 * inputs and shares no state with the others.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using Utilities.Collection;
using Utilities.Common;
using Utilities.Comparator.Equality;
using Utilities.Comparator.Equality.EqualityComparer;
using Utilities.Comparator.Ordering;
using Utilities.Strings;
using UtilitiesNative.Concurrency;
using Xunit;

namespace Utilities.Tests;

public class ComparatorTests
{
    [Fact]
    public void EmptyOptionalsSortAsEqual()
    {
        var list = new List<Optional<string>> { Optional<string>.Of("b"), Optional<string>.Empty, Optional<string>.Empty, Optional<string>.Of("a") };
        // The expected order puts both empty values first and treats them as equal, so an empty
        // optional sorts below any present one.
        list.Sort();
        Assert.Equal(new[] { "<<empty>>", "<<empty>>", "a", "b" }, list.Select(o => o.ToString()));
    }

    [Fact]
    public void SingleLocalWithoutLambdaUsesParameterlessConstructor()
    {
        var local = new SingleLocal<List<int>>();
        // Value is expected to be empty both before and after Clear.
        Assert.Empty(local.Value);
        local.Clear();
        Assert.Empty(local.Value);
    }

    [Fact]
    public void TupleAndPairComparersHashAsTheyCompare()
    {
        var pairs = new KeyValuePairEqualityComparer(StringComparer.OrdinalIgnoreCase);
        Assert.True(pairs.Equals(KeyValuePair.Create("a", "b"), KeyValuePair.Create("A", "B")));
        // Equal pairs must also hash alike, or hash-based collections would keep them apart.
        Assert.Equal(pairs.GetHashCode(KeyValuePair.Create("a", "b")), pairs.GetHashCode(KeyValuePair.Create("A", "B")));

        var tuples = new ValueTupleEqualityComparer(StringComparer.OrdinalIgnoreCase);
        // The two tuples differ only in letter case, so a set built with this comparer keeps a
        // single element.
        Assert.Single(new HashSet<ITuple>(tuples) { ("a", "b"), ("A", "B") });
        // Through the non-generic interface, two nulls count as equal, but null against a tuple
        // does not.
        Assert.True(((IEqualityComparer)tuples).Equals(null, null));
        Assert.False(((IEqualityComparer)tuples).Equals(("a", "b"), null));
    }

    [Fact]
    public void UnorderedEqualityCountsNullElements()
    {
        Assert.True(EqualsHelper.EqualUnordered(new object?[] { null, 1 }, new object?[] { 1, null }));
        // Both arrays hold the same distinct values, so this only fails if repeated elements such
        // as the two nulls are counted.
        Assert.False(EqualsHelper.EqualUnordered(new object?[] { null, null, 1 }, new object?[] { null, 1, 1 }));
        Assert.True(EqualsHelper.EqualUnordered(new[] { null, "a" }, new[] { "a", null }));
    }

    [Fact]
    public void DynamicComparersTreatTuplesByElement()
    {
        // The arrays differ only in their second element, 2 against 3, so the tuples compare as
        // less and give -1.
        Assert.Equal(-1, DynamicOrdering.Default.Compare((new[] { 1, 2 }, 0), (new[] { 1, 3 }, 0)));
        // The arrays are separate instances, so equality and hashing have to come from their
        // contents.
        Assert.True(DynamicEqualityComparer.Default.Equals((new[] { 1 }, 2), (new[] { 1 }, 2)));
        Assert.Equal(DynamicEqualityComparer.Default.GetHashCode((new[] { 1 }, 2)), DynamicEqualityComparer.Default.GetHashCode((new[] { 1 }, 2)));
    }

    [Fact]
    public void LogGraphScalesFromSmallestPositivePoint()
    {
        var rows = PseudoGraph.Draw(new[] { 0.0, 10, 100 }, height: 4, logMode: true).Split(System.Environment.NewLine);
        Assert.Equal("  *", rows[0][..3]);
    }

    [Fact]
    public async Task ParallelResultsRethrowWorkerFailure()
    {
        // Item 2 throws inside the lambda itself; ThrowsAsync needs the exact type, so the error
        // must arrive unwrapped with its message.
        var results = new[] { 1, 2, 3 }.ForEachParallelAsync(i => i == 2 ? throw new InvalidOperationException("item 2") : Task.FromResult(i));
        var e = await Assert.ThrowsAsync<InvalidOperationException>(() => Concurrent.ToArrayAsync(results));
        Assert.Equal("item 2", e.Message);
    }
}
