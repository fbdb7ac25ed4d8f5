/*
 * A read-only pair of forward and reverse dictionaries. The public constructor derives the reverse
 * map from the forward one, and Flip swaps the two maps without rebuilding either.
 */
using System.Collections.Generic;
using System.Linq;

namespace Utilities.Collection;

public readonly struct BiDictionary<TKey, TValue>
{
    public IReadOnlyDictionary<TKey, TValue> Dictionary { get; }
    private IReadOnlyDictionary<TValue, TKey> Backward { get; }

    private BiDictionary(IReadOnlyDictionary<TKey, TValue> dictionary, IReadOnlyDictionary<TValue, TKey> backward)
    {
        this.Dictionary = dictionary;
        this.Backward = backward;
    }

    /// <summary>
    /// ToDictionary throws on a duplicate key, so every value in the forward dictionary must be
    /// distinct.
    /// </summary>
    public BiDictionary(IReadOnlyDictionary<TKey, TValue> dictionary) : this(dictionary, dictionary.ToDictionary(e => e.Value, e => e.Key)) { }

    public TValue this[TKey key] => Dictionary[key];

    /// <summary>
    /// Both maps are reused, so flipping twice gives back views of the same dictionaries.
    /// </summary>
    public BiDictionary<TValue, TKey> Flip => new(Backward, this.Dictionary);
    public int Count => Dictionary.Count;

    public override string ToString() => Strings.ToStringHelper.Create(this).ToString();
}
