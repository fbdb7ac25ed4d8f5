/*
 * An eagerly built list of every k-of-n bitmask in the order Combinator.BuildCombination produces,
 * indexable both ways. A position returns its mask, and a mask returns its position through
 * Combinator.Index once its bit count is checked against K.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Utilities.Binary;
using Utilities.Precondition;
using Utilities.Strings;

namespace Utilities.Combinatorics;

public class Combinations : IReadOnlyList<ulong>
{
    /// <summary>
    /// Map from index to combination mask
    /// </summary>
    public readonly ulong[] Content;

    public readonly int N;
    public readonly int K;

    private Combinations(ulong[] content, int n, int k)
    {
        // The checks run after Create has already built Content, so invalid n or k fail only after
        // that work is done.
        Preconditions.Positive(n);
        Preconditions.Positive(k);
        this.Content = content;
        this.N = n;
        this.K = k;
    }

    public static Combinations Create(int n, int k) => new(Combinator.BuildCombination(n, k), n, k);

    public ulong this[int index] => Content[index];

    public int this[ulong combination] => FindIndex(combination);

    private int FindIndex(ulong combination)
    {
        // Masks with a different number of set bits are rejected before ranking.
        Preconditions.Equal(combination.BitsCount(), K, "K mismatch");
        return Combinator.Index(N, combination);
    }

    public int Count => Content.Length;

    public IEnumerator<ulong> GetEnumerator() => Content.Cast<ulong>().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public override string ToString() => ToStringHelper.Create(this).AddValue($"({N}, {K}) = {Count}").ToString();
}
