/*
 * Presents a Combinations list in the wider bit layout of a BitMapper. Reading by position
 * inflates the compact mask, and looking up a mask deflates it first and then ranks it, so Count
 * and order follow the underlying Combinations.
 */
using System.Collections;
using System.Collections.Generic;
using Utilities.Strings;

namespace Utilities.Combinatorics;

public class SparseCombinations : IReadOnlyList<ulong>
{
    public readonly Combinations Combinations;
    public readonly BitMapper Mapper;

    private SparseCombinations(Combinations combinations, BitMapper mapper)
    {
        this.Combinations = combinations;
        this.Mapper = mapper;
    }

    public static SparseCombinations Create(Combinations combinations, BitMapper mapper) => new(combinations, mapper);

    public ulong this[int index] => Mapper.Inflate(Combinations[index]);

    /// <summary>
    /// The mask should have zeros at every skip position, so that deflating it gives a compact mask
    /// with K bits.
    /// </summary>
    public int this[ulong combination] => Combinations[Mapper.Deflate(combination)];

    public int Count => Combinations.Count;

    public IEnumerator<ulong> GetEnumerator()
    {
        foreach (var combination in Combinations)
        {
            // Yields the same masks as the indexer, in the same order, without building an array.
            yield return Mapper.Inflate(combination);
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public override string ToString() => ToStringHelper.Create(this).AddValue(Combinations).AddValue(Mapper).ToString();
}
