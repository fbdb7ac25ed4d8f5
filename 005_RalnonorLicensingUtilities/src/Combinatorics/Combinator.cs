/*
 * Builds, counts and ranks combinations encoded as ulong bit masks. BuildCombination grows the
 * k-element list from the (k−1)-element list, and Index turns a combination back into its position
 * using offset tables from Indices, which are built from sums of C. All three results are memoised
 * in concurrent dictionaries, so repeated calls return the same array instances.
 */
using System.Collections.Concurrent;
using Ralnonor.Licensing.Utilities.Binary;
using Ralnonor.Licensing.Utilities.Collection;
using Ralnonor.Licensing.Utilities.Common.EqualityComparer;
using Ralnonor.Licensing.Utilities.Precondition;
using static Ralnonor.Licensing.Utilities.Binary.BitUtil;

namespace Ralnonor.Licensing.Utilities.Combinatorics;

public static class Combinator
{
    private static readonly ConcurrentDictionary<(int n, int k), ulong[]> comboCache 
        = new();

    private static readonly ConcurrentDictionary<(int n, int k), int[]> indicesCache 
        = new();

    private static readonly ConcurrentDictionary<(int n, int k), ulong> cnkCache 
        = new();
    
    public static ulong[] BuildCombination(int objectsCount, int combinationSize)
    {
        // Zero objects or a combination size of zero gives a fresh one-element array holding the
        // empty combination 0; this result is not cached.
        if (objectsCount == 0 || combinationSize == 0)
        {
            return ArrayUtil.Create1<ulong>(1);
        }

        (int objectsCount, int combinationSize) key = (objectsCount, combinationSize);
        if (comboCache.TryGetValue(key, out ulong[] res))
        {
            return res;
        }

        // Each shorter combination is extended only with bits from one past its LeftmostIndexBit
        // up to objectsCount − 1; starting from [0] with objectsCount 3, this yields [1, 2, 4].
        var combinations = (from combo in BuildCombination(objectsCount, combinationSize - 1)
            let current = combo == 0 ? 0 : combo.LeftmostIndexBit() + 1
            from i in Enumerable.Range(current, objectsCount - current)
            select combo | (1UL << i))
            .ToArray();

        // If another thread stored this key first, TryAdd fails and this call returns its own
        // array with equal contents.
        comboCache.TryAdd(key, combinations);
        return combinations;
    }

    public static int Index(int objectsCount, ulong combo)
    {
        int n = objectsCount;
        int k = combo.BitsCount();

        int index = 0;
        int prevIndex = 0;
        
        ulong mask = combo;
        while (mask != 0UL)
        {
            ulong lowestBit = mask.RightmostIndexMask();

            mask &= ~lowestBit;
            int gap = lowestBit.Log2() - prevIndex;
            int[] localIndices = Indices(n, k);
            index += localIndices[gap];
            
            n -= (gap + 1);
            k--;
            prevIndex += (gap + 1);
        }

        return index;
    }

    private static int[] Indices(int objectsCount, int combinationSize)
    {
        (int objectsCount, int combinationSize) key = (objectsCount, combinationSize);
        if (indicesCache.TryGetValue(key, out int[] res))
        {
            return res;
        }

        var k = combinationSize - 1;
        // offsets[i] adds C(objectsCount − j, combinationSize − 1) for j = 1 to i; for
        // objectsCount 4 and size 2 this gives [0, 3, 5].
        var offsets = new int[objectsCount - combinationSize + 1];
        offsets[0] = 0;

        for (var i = 1; i < offsets.Length; i++)
        {
            int n = objectsCount - i;
            offsets[i] = offsets[i - 1] + (int)C(n, k);
        }

        indicesCache.TryAdd(key, offsets);
        return offsets;
    }

    public static ulong Factorial(int n)
    {
        ulong f = 1UL;
        for (var i = 1; i <= n; i++)
        {
            f *= (ulong)i;
        }

        return f;
    }

    public static ulong C(int n, int k)
    {
        if (k == 0) 
        {
            return 1UL;
        }
        
        (int n, int k) key = (n, k);
        if (cnkCache.TryGetValue(key, out ulong result))
        {
            return result;
        }
        
        Preconditions.NotHigher(k, n, "C(n,k)");
        // C(n−1, k−1)·n equals k·C(n, k), so the division is exact: C(4, 2) = C(3, 1)·4 / 2 = 6.
        ulong r = C(n - 1, k - 1) * (ulong) n / (ulong) k;
        cnkCache.TryAdd(key, r);
        return r;
    }
}
