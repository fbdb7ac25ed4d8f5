/*
 * Read-only two-way map: the public constructor builds the reverse dictionary once, and Flip swaps
 * the two stored dictionaries, so lookups run in either direction without rebuilding anything.
 */
using Ralnonor.Licensing.Utilities.Strings;

namespace Ralnonor.Licensing.Utilities.Collection;

public readonly struct BiDictionary<TKey, TValue>
{
    public IReadOnlyDictionary<TKey, TValue> Dictionary { get; }

    private IReadOnlyDictionary<TValue, TKey> Backward { get;  }
    
    private BiDictionary(
        IReadOnlyDictionary<TKey, TValue> dictionary,
        IReadOnlyDictionary<TValue, TKey> backward)
    {
        Dictionary = dictionary;
        Backward = backward;
    }

    /// <summary>
    /// ToDictionary throws on duplicate keys, so every value of dictionary must be distinct and
    /// non-null.
    /// </summary>
    public BiDictionary(IReadOnlyDictionary<TKey, TValue> dictionary)
        : this(dictionary, dictionary.ToDictionary(e => e.Value, e => e.Key))
    {
    }
    
    public TValue this[TKey key] => Dictionary[key];

    public BiDictionary<TValue, TKey> Flip => 
        new(Backward, Dictionary);

    public int Count => Dictionary.Count;

    public override string ToString()
    {
        return ToStringHelper.Create(this)
            .ToString();
    }
}
