/*
 * Lists every k-of-n bit combination as a ulong and maps both ways between a combination and its
 * position. The array comes from Combinator.BuildCombination, and the reverse lookup goes through
 * Combinator.Index after the bit count is checked.
 */
using System.Collections;
using Ralnonor.Licensing.Utilities.Binary;
using Ralnonor.Licensing.Utilities.Common.EqualityComparer;
using Ralnonor.Licensing.Utilities.Precondition;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Combinatorics;

public class Combinations : IReadOnlyList<ulong>
{
    /// <summary>
    /// This is the cached array shared with Combinator, so writing into it changes what later
    /// callers get for the same n and k.
    /// </summary>
    public readonly ulong[] Content;
    public readonly int N;
    public readonly int K;

    public ulong this[int index] => Content[index];

    public int this[ulong combination] => FindIndex(combination);

    public int Count => Content.Length;
    
    private Combinations(ulong[] content, int n, int k)
    {
        Preconditions.Positive(n, "n");
        Preconditions.Positive(k, "k");
        
        Content = content;
        N = n;
        K = k;
    }

    public static Combinations Create(int n, int k)
    {
        return new Combinations(Combinator.BuildCombination(n, k), n, k);
    }
    
    private int FindIndex(ulong combination)
    {
        // Index assumes the combination has exactly K set bits, so a mismatch is rejected here
        // before ranking.
        Preconditions.Equal(combination.BitsCount(), K, "K mismatch");
        return Combinator.Index(N, combination);
    }

    public override string ToString()
    {
        return ToStringHelper.Create(this)
            .AddValue($"({N}, {K}) = {Count}")
            .ToString();
    }

    public IEnumerator<ulong> GetEnumerator()
    {
        return Content.Cast<ulong>().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
