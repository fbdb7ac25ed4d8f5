/*
 * Builds and ranks k-subsets of n objects as ulong bitmasks, memoizing everything in concurrent
 * caches whose arrays are shared with all callers. BuildCombination grows subsets one bit at a
 * time, Index ranks a mask using offset tables from Indices, and C supplies the binomials those
 * tables need.
 */
using System.Collections.Concurrent;
using Utilities.Binary;
using Utilities.Precondition;

namespace Utilities.Combinatorics;

public static class Combinator
{
    private static readonly ConcurrentDictionary<(int objectsCount, int combinationSize), ulong[]> comboCache = new();
    private static readonly ConcurrentDictionary<(int objectsCount, int combinationSize), int[]> indicesCache = new();
    private static readonly ConcurrentDictionary<(int n, int k), ulong> cnkCache = new();

    public static ulong[] BuildCombination(int objectsCount, int combinationSize)
    {
        // Base case: a single empty mask.
        if (objectsCount == 0 || combinationSize == 0) return new ulong[1];

        var key = (objectsCount, combinationSize);
        if (comboCache.TryGetValue(key, out var result))
            return result;

        // Each (k-1)-mask is extended with every bit above its highest set bit, so each subset
        // appears exactly once. For n = 3 and k = 2, [1, 2, 4] becomes [3, 5, 6].
        var previousCombos = BuildCombination(objectsCount, combinationSize - 1);
        var resultNew = previousCombos.SelectMany(combo =>
        {
            var fillBits = combo == 0 ? 0 : combo.LeftmostIndexBit() + 1;
            return Enumerable.Range(fillBits, objectsCount - fillBits)
                .Select(j => combo | (1UL << j));
        }).ToArray();
        // Racing threads may both compute the list; the first one stored wins, and the other
        // thread returns its own equal array.
        comboCache.TryAdd(key, resultNew);
        return resultNew;
    }

    /// <summary>
    /// Walks the set bits from low to high. Each gap since the previous bit adds an offset for the
    /// remaining n and k, then the problem shrinks. For n = 3 and combo 5, bit 0 adds 0, then bit 2
    /// (gap 1, n = 2, k = 1) adds 1, giving 1, its position in [3, 5, 6].
    /// </summary>
    public static int Index(int objectsCount, ulong combo)
    {
        var n = objectsCount;
        var combinationSize = combo.BitsCount();
        var result = 0;
        var mask = combo;
        var prevIndex = 0;
        while (mask != 0)
        {
            var lowestBit = mask.RightmostIndexMask();
            mask &= ~lowestBit;
            var gap = lowestBit.Log2() - prevIndex;
            var localIndices = Indices(n, combinationSize);
            result += localIndices[gap];
            n -= gap + 1;
            combinationSize--;
            prevIndex += gap + 1;
        }

        return result;
    }

    private static int[] Indices(int objectsCount, int combinationSize)
    {
        var key = (objectsCount, combinationSize);
        if (indicesCache.TryGetValue(key, out var result))
            return result;

        var k = combinationSize - 1;
        // offsets[g] counts the subsets whose lowest chosen element comes before gap g, summing
        // C(n - i, k - 1) for i = 1..g. The lowest element can be at most n - k, hence n - k + 1
        // entries.
        var offsets = new int[objectsCount - combinationSize + 1];
        offsets[0] = 0;
        for (var i = 1; i < offsets.Length; i++)
        {
            var n = objectsCount - i;
            offsets[i] = offsets[i - 1] + (int)C(n, k);
        }

        indicesCache.TryAdd(key, offsets);
        return offsets;
    }

    /// <summary>
    /// ulong holds n! only up to n = 20.
    /// </summary>
    public static ulong Factorial(int n)
    {
        var f = 1UL;
        for (var i = 1; i <= n; i++)
        {
            f *= (ulong)i;
        }

        return f;
    }

    public static ulong C(int n, int k)
    {
        if (k == 0) return 1;

        var key = (n, k);
        if (cnkCache.TryGetValue(key, out var result))
            return result;

        // k must not exceed n. The recurrence C(n, k) = C(n - 1, k - 1) · n / k multiplies before
        // dividing, so the division is exact: C(5, 2) = 4 · 5 / 2 = 10.
        Preconditions.NotHigher(k, n, "C(n,k)");
        var nkm1 = C(n - 1, k - 1);

        var nk = nkm1 * (ulong)n / (ulong)k;
        cnkCache.TryAdd(key, nk);
        return nk;
    }
}
