/*
 * Presents a Combinations list through a BitMapper. Each dense combination is inflated on read,
 * and a sparse combination is deflated before its index is looked up, so both views share one
 * count and one order.
 */
using System.Collections;
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Combinatorics;

public class SparseCombinations : IReadOnlyList<ulong>
{
    public readonly Combinations Combinations;
    public readonly BitMapper Mapper;

    public ulong this[int index] => Mapper.Inflate(Combinations[index]);

    /// <summary>
    /// The deflated value must have exactly Combinations.K bits, since FindIndex checks that before
    /// ranking.
    /// </summary>
    public int this[ulong combination] => Combinations[Mapper.Deflate(combination)];
        
    public int Count => Combinations.Count;
        
    private SparseCombinations(
        Combinations combinations,
        BitMapper mapper)
    {
        Combinations = combinations;
        Mapper = mapper;
    }
    public static SparseCombinations Create(Combinations combinations, BitMapper mapper)
    {
        return new SparseCombinations(combinations, mapper);
    }

    public IEnumerator<ulong> GetEnumerator()
    {
        // Enumeration is lazy, inflating each combination only as it is yielded.
        foreach (ulong combination in Combinations)
        {
            yield return Mapper.Inflate(combination);
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public override string ToString()
    {
        return ToStringHelper.Create(this)
            .AddValue(Combinations)
            .AddValue(Mapper)
            .ToString();
    }
}
