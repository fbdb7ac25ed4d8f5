/*
 * A pair of MultiDictionary maps for many-to-many relations. The reverse map is built by swapping
 * each entry's value and key, and Flip exchanges the two maps without copying.
 */
using System.Collections.Generic;
using Utilities.Strings;

namespace Utilities.Collection;

public readonly struct BiMultiDictionary<TKey, TValue> where TKey : notnull where TValue : notnull
{
    public MultiDictionary<TKey, TValue> Dictionary { get; }
    private MultiDictionary<TValue, TKey> Backward { get; }

    private BiMultiDictionary(MultiDictionary<TKey, TValue> dictionary, MultiDictionary<TValue, TKey> backward)
    {
        this.Dictionary = dictionary;
        this.Backward = backward;
    }

    /// <summary>
    /// Each forward entry becomes a reverse entry with value and key swapped, so the reverse map
    /// lists every key under each of its values.
    /// </summary>
    public BiMultiDictionary(MultiDictionary<TKey, TValue> dictionary) : this(dictionary, dictionary.ToMultiDictionary(e => e.Value, e => e.Key)) { }


    /// <summary>
    /// Reuses both maps, so the flipped view costs no rebuild.
    /// </summary>
    public BiMultiDictionary<TValue, TKey> Flip => new(Backward, this.Dictionary);

    public override string ToString() => ToStringHelper.Create(this).ToString();
}
